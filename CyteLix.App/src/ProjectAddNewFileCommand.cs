/*
 * Shows NewFileForm and, after OK, adds a document built from the chosen template and the entered
 * name to the project under the guid's item. On success it marks the project changed, notifies it
 * and saves it.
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
	public class ProjectAddNewFileCommand : Command
	{
		private MainForm _mainForm = null;
		private string _guid = null;

		public ProjectAddNewFileCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;	
			_guid = guid;	
		}

		public override void Execute()
		{
			try 
			{
				NewFileForm form = new NewFileForm(_mainForm);
				if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// Repaints the main window at once, after the dialog has closed and before the
					// project is changed.
					_mainForm.Refresh();
					ProjectManager projectManager = new ProjectManager();
					if (projectManager.AddDocument(_mainForm.TheProject, _guid, form.TemplateName, form.FileName))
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
