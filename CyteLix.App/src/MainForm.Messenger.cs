/*
 * Creates the notifier first, because the messenger is built from it together with the status bar
 * and its tip panel.
 */
using CyvaNo.CustomUI;

namespace CyteLix.App
{
	public partial class MainForm
	{
		/// <summary>
		/// 创建消息发送器：状态栏提示和助手窗口
		/// </summary>
		private void CreateMessenger()
		{
			_notifier = new TaskbarNotifier();
			_messenger = new Messenger(this.statusBar, this.sbpCurrentTip, _notifier);
		}
	}
}
