/*
 * Resolves the guid's project item to a full path, lets the project manager classify the file by
 * that path, and loads Word-type files into the workspace's Word sheet.
 */
using System;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Services;
using CyteLix.Objects;
using CyteLix.App;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ViewOpenCommand : Command
	{
		private MainForm _mainForm = null;
		private string _guid = null;

		public ViewOpenCommand(MainForm mainForm, string guid)
		{
			_mainForm = mainForm;
			_guid = guid;
		}

		public override void Execute()
		{
			// This is read outside the try block, so a failure getting the window manager is not
			// logged here and reaches the caller.
			WindowManager windowManager = _mainForm.WindowManager;
			try 
			{
				ProjectManager pm = new ProjectManager();
				string fullPath = pm.GetFullPath(_mainForm.TheProject, _guid);
				BidFileType fileType = pm.GetFileType(fullPath);				
				switch (fileType)
				{
					case BidFileType.Word :						
						windowManager.Workspace.WordSheet.LoadDocument(fullPath, true);
						break;
					case BidFileType.Excel :
						break;
					default :
						break;
				}					
			}	
			catch (Exception ex)
			{					
				TracerLog.WriteError(this.GetType().FullName+" "+ex.Message);
			}
		}
	}
}
