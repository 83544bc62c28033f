/*
 * Asks for confirmation with a warning that quotes the item's file name, then removes that
 * document from the project. When removal succeeds, it marks the project changed, notifies it and
 * saves it.
 */
using System;
using System.Windows.Forms;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Objects;
using CyteLix.Services;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ProjectDeleteFileCommand : Command
	{
		private MainForm _mainForm = null;
		private string _guid = null;

		public ProjectDeleteFileCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;
			_guid = guid;
		}

		public override void Execute()
		{
			try 
			{
				ProjectManager projectManager = new ProjectManager();
				string fileName = projectManager.GetFileName(_mainForm.TheProject, _guid);
				DialogResult result = System.Windows.Forms.MessageBox.Show("\""+fileName+"\"将被永久删除。", "删除文件", MessageBoxButtons.OKCancel,  MessageBoxIcon.Warning);
				// Only OK continues; Cancel, or closing the box, leaves the project untouched.
				if (result == DialogResult.OK)
				{
					_mainForm.Refresh();
					if (projectManager.RemoveDocument(_mainForm.TheProject, _guid))
					{
						_mainForm.TheProject.IsChanged = true;
						_mainForm.TheProject.Notify();		
						Command cmd = new FileSaveCommand(_mainForm);	
						cmd.Execute();	
					}	
				}                
			}
			catch (Exception ex)
			{					
				// Logs the type name, a space and the message; errors from lookup, removal or
				// saving stop here and never reach the caller.
				TracerLog.WriteError(this.GetType().FullName+" "+ex.Message);
			}
		}
	}
}
