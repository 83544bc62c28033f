/*
 * Asks the user for a folder name in a modal dialog and adds that folder to the main form's
 * project with the stored guid, then saves the project through FileSaveCommand.
 */
using System;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Objects;
using CyteLix.Services;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ProjectAddNewFolderCommand : Command
	{
		private MainForm _mainForm = null;
		/// <summary>
		/// Passed unchanged to AddFolder together with the typed folder name.
		/// </summary>
		private string _guid = null;

		public ProjectAddNewFolderCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;	
			_guid = guid;	
		}

		public override void Execute()
		{
			try 
			{
				NewFolderForm form = new NewFolderForm(_mainForm);
				// A cancelled dialog leaves the project untouched.
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					_mainForm.Refresh();
					ProjectManager projectManager = new ProjectManager();
					// Only a successful add marks the project changed, notifies views and saves.
					if (projectManager.AddFolder(_mainForm.TheProject, _guid, form.FolderName))
					{
						_mainForm.TheProject.IsChanged = true;
						_mainForm.TheProject.Notify();					
						Command cmd = new FileSaveCommand(_mainForm);	
						cmd.Execute();	
					}
				}                
				form.Dispose();
			}
			catch (Exception ex)
			{					
				// Failures from the dialog, AddFolder or the save are only logged; no message
				// reaches the user.
				TracerLog.WriteError(this.GetType().FullName+" "+ex.Message);
			}			
		}
	}
}
