/*
 * Brings the project document explorer to the front by selecting the tab sheet that hosts it.
 */
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyvaNo.CommonCtrl.Controls;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ViewProjectDocExplorerCommand : Command
	{
		private MainForm _mainForm = null;

		public ViewProjectDocExplorerCommand(MainForm mainForm)
		{
			_mainForm = mainForm;
		}

		public override void Execute()
		{
			TabSheet docSheet = _mainForm.WindowManager.ProjectDocExplorer.Parent as TabSheet;
			// If the explorer's parent is not a TabSheet, nothing happens.
			if (docSheet != null)
			{
				docSheet.TabWidget.SelectedTab = docSheet;
			}
		}
	}
}
