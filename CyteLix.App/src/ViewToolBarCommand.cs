/*
 * Toggles the standard toolbar's visibility and keeps the ViewToolBar item's check in step with
 * it.
 */
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyvaNo.CustomUI;
using System.ComponentModel;

namespace CyteLix.App
{
	[DesignerCategory("Code")]
	public class ViewToolBarCommand : Command
	{
		private MainForm _mainForm = null;

		public ViewToolBarCommand(MainForm mainForm)
		{
			_mainForm = mainForm;
		}

		public override void Execute()
		{
			CommandManager commandManager = _mainForm.CommandManager;
			commandManager.StandardBar.Visible = !commandManager.StandardBar.Visible;				
			// This is read after the toggle, so a visible bar becomes hidden and the item becomes
			// unchecked.
			commandManager.ViewToolBar.Checked = commandManager.StandardBar.Visible;		
		}
	}
}
