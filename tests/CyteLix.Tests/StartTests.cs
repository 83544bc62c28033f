/*
 * Checks start-up twice: once through the real entry point and once through the Ui helpers. The
 * first test calls AppLoader's private Main by reflection on an STA thread. It then polls
 * Application.OpenForms to see the splash status, the main window, and the splash closing. The
 * second test builds the main window with Ui.Start and checks the menu bar, the standard bar, the
 * two explorer tabs and the register item in the Help menu.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyteLix.App;
using CyvaNo.Command;
using CyvaNo.CommonCtrl.Controls;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// Start: splash, tracer and settings, the main window and its parts; without a valid
	/// key the register item is live.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void AppLoaderShowsTheSplashThenTheMainWindow()
		{
			// Main is private and static, so it can only be reached through reflection.
			MethodInfo main = typeof(AppLoader).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			// The empty string array is the single args argument of Main.
			Thread app = new Thread(delegate() { main.Invoke(null, new object[] { new string[0] }); });
			// Windows Forms needs a single-threaded apartment.
			app.SetApartmentState(ApartmentState.STA);
			app.Start();

			MainForm mainForm = null;
			string splashText = null;
			// Polls every 50 ms up to 400 times, about 20 seconds, and keeps the last splash
			// status it sees.
			for (int i = 0; i < 400 && mainForm == null; i++)
			{
				Thread.Sleep(50);
				// Copies the open forms first, because the app thread may open or close forms
				// during the loop.
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					if (form is SplashForm)
						splashText = ((SplashForm)form).StatusMessage;
					if (form is MainForm && form.Visible)
						mainForm = (MainForm)form;
				}
			}
			Assert.NotNull(mainForm);
			Assert.Equal("正在初始化应用程序数据，请稍候...", splashText);
			// The splash closes two seconds after the main window shows.
			bool splashOpen = true;
			// Waits up to 100 × 50 ms, five seconds, for no visible splash to remain.
			for (int i = 0; i < 100 && splashOpen; i++)
			{
				Thread.Sleep(50);
				splashOpen = false;
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					splashOpen |= form is SplashForm && form.Visible;
			}
			Assert.False(splashOpen);
			// The window belongs to the app thread, so it is closed through Invoke.
			mainForm.Invoke((MethodInvoker)delegate { mainForm.Close(); });
			// Closing the main window ends Main, so the thread must exit within 20 seconds.
			Assert.True(app.Join(20000));
		}

		[Fact]
		public void MainWindowHoldsMenusExplorerTabsAndALiveRegisterItem()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				CommandManager commands = mainForm.CommandManager;

				// The six top-level menus, in order.
				Assert.Equal(new[] { "文件(&F)", "编辑(&E)", "视图(&V)", "项目(&P)", "生成(&B)", "帮助(&H)" },
					Array.ConvertAll(Items(commands.MenuBar), item => item.Text));
				Assert.True(commands.StandardBar.Visible);
				Assert.Same(mainForm, commands.StandardBar.FindForm());

				// Both explorers sit on tab sheets of one tab widget: documents first and
				// selected, info second.
				TabSheet docSheet = (TabSheet)mainForm.WindowManager.ProjectDocExplorer.Parent;
				TabSheet infoSheet = (TabSheet)mainForm.WindowManager.ProjectInfoExplorer.Parent;
				Assert.Equal(2, docSheet.TabWidget.TabSheets.Count);
				Assert.Same(infoSheet, docSheet.TabWidget.TabSheets[1]);
				Assert.Same(docSheet, docSheet.TabWidget.SelectedTab);

				Assert.IsType<HelpRegisterCommand>(commands.HelpRegister.Command);
				// Index 5 is the Help menu in the list checked above.
				ToolStripMenuItem help = (ToolStripMenuItem)commands.MenuBar.Items[5];
				// With no valid key on a fresh program folder, the fourth Help item stays enabled.
				Assert.True(help.DropDownItems[3].Enabled);
				Assert.Equal("免费激活产品(&R)...", help.DropDownItems[3].Text);
				mainForm.Dispose();
			});
		}

		/// <summary>
		/// Copies the strip's items into an array so Array.ConvertAll can read their texts.
		/// </summary>
		private static ToolStripItem[] Items(ToolStrip strip)
		{
			ToolStripItem[] items = new ToolStripItem[strip.Items.Count];
			strip.Items.CopyTo(items, 0);
			return items;
		}
	}
}
