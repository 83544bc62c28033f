/*
 * Brings the project info explorer forward by making its hosting tab sheet the selected tab of
 * that sheet's tab widget.
 */
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyvaNo.CustomUI;
using CyvaNo.CommonCtrl.Controls;
using CyteLix.App;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ViewProjectInfoExplorerCommand : Command
	{
		private MainForm _mainForm = null;

		public ViewProjectInfoExplorerCommand(MainForm mainForm)
		{
			_mainForm = mainForm;
		}

		public override void Execute()
		{
			TabSheet infoSheet = _mainForm.WindowManager.ProjectInfoExplorer.Parent as TabSheet;
			// A parent of any other type makes the command do nothing.
			if (infoSheet != null)
			{
				infoSheet.TabWidget.SelectedTab = infoSheet;
			}
		}
	}
}
