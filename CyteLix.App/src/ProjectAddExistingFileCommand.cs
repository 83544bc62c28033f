/*
 * Lets the user pick an existing file, derives a display alias from its name, and adds it to the
 * main form's project under the item given by the guid. On success it marks the project changed,
 * notifies it and saves it.
 */
using System;
using System.Windows.Forms;
using CyteLix.Objects;
using CyteLix.Services;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ProjectAddExistingFileCommand : Command
	{	
		private MainForm _mainForm = null;
		private string _guid = null;

		public ProjectAddExistingFileCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;
			_guid = guid;
		}

		public override void Execute()
		{
			OpenFileDialog dlg = new OpenFileDialog();				
			dlg.Filter = "文档(*.doc)|*.doc|工作簿(*.xls)|*.xls|所有文件(*.*)|*.*";
			dlg.FilterIndex = 1;
			dlg.CheckFileExists = true;
			dlg.Title = "添加现有文件";

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Slashes become backslashes so one separator search finds the name. For example,
				// "C:/Docs/bid.v2.doc" yields the alias "bid.v2", because the folder part is cut
				// first and only the last dot is stripped.
				string fileName = dlg.FileName.Replace('/', '\\');
				string alias = fileName;
				if (fileName.LastIndexOf("\\") != -1)
				{
					alias = fileName.Substring(fileName.LastIndexOf("\\")+1);
				}
				if (alias.LastIndexOf(".") != -1)
				{	
					alias = alias.Substring(0, alias.LastIndexOf("."));
				}

				try
				{
					ProjectManager projectManager = new ProjectManager();
					if (projectManager.AddDocument(_mainForm.TheProject, _guid, fileName, alias))
					{
						_mainForm.TheProject.IsChanged = true;
						_mainForm.TheProject.Notify();					
						Command cmd = new FileSaveCommand(_mainForm);	
						cmd.Execute();	
					}	
				}
				catch (Exception ex)
				{					
					TracerLog.WriteError(this.GetType().FullName+" "+ex.Message);
				}
			}	
		}
	}
}
