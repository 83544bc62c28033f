/*
 * Opens RenameForm prefilled with the item's current name and, after OK, asks the project manager
 * to rename the item. A true result marks the project changed, notifies it and saves it.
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
	public class ProjectRenameCommand : Command
	{
		private MainForm _mainForm = null;
		private string _guid = null;

		public ProjectRenameCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;
			_guid = guid;
		}

		public override void Execute()
		{
			try 
			{
				ProjectManager projectManager = new ProjectManager();
				RenameForm form = new RenameForm(_mainForm);		
				// Prefilling makes the dialog start from the existing name, so an OK without edits
				// passes that same name to Rename.
				form.NewName = projectManager.GetFileName(_mainForm.TheProject, _guid);
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					_mainForm.Refresh();
					if (projectManager.Rename(_mainForm.TheProject, _guid, form.NewName))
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
				TracerLog.WriteError(this.GetType().FullName+" "+ex.Message);
			}
		}
	}
}
