/*
 * Confirms deletion of a project folder with a warning that the folder and everything in it will
 * be removed permanently. It then calls RemoveFolder and saves the changed project only when
 * removal reports success.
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
	public class ProjectDeleteFolderCommand : Command
	{
		private MainForm _mainForm = null;
		private string _guid = null;

		public ProjectDeleteFolderCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;
			_guid = guid;
		}

		public override void Execute()
		{
			try 
			{
				ProjectManager projectManager = new ProjectManager();
				// The folder's name comes from GetFileName, the same lookup used for files, and is
				// only used in the warning text.
				string fileName = projectManager.GetFileName(_mainForm.TheProject, _guid);
				DialogResult result = System.Windows.Forms.MessageBox.Show("\""+fileName+"\"及其所有内容将被永久删除。", "删除文件夹", MessageBoxButtons.OKCancel,  MessageBoxIcon.Warning);
				if (result == DialogResult.OK)
				{
					_mainForm.Refresh();
					if (projectManager.RemoveFolder(_mainForm.TheProject, _guid))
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
				TracerLog.WriteError(this.GetType().FullName+" "+ex.Message);
			}
		}
	}
}
