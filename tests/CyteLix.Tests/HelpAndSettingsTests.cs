/*
 * Exercises the Help menu commands, status and assistant messages from the messenger, and
 * AppConfiguration, both with its defaults and with a config file loaded into a second application
 * domain. Help and register results are read from console output and from the log and key files in
 * a fresh program folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyteLix.App;
using CyvaNo.Command.Controls;
using CyvaNo.CustomUI;
using CyvaNo.SystemTracer;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// The Help menu, status messages and the assistant, and the settings.
	/// </summary>
	public class HelpAndSettingsTests
	{
		[Fact]
		public void HelpGoesToHtmlHelpAndAMissingFileIsLogged()
		{
			Ui.Run(delegate
			{
				string appRoot = Folders.NewAppRoot();
				MainForm mainForm = Ui.Start(appRoot);
				// Console output is redirected to catch the line the help command prints, and
				// restored in finally so a failing command cannot leave later output going to the
				// StringWriter.
				TextWriter console = Console.Out;
				StringWriter output = new StringWriter();
				Console.SetOut(output);
				try
				{
					mainForm.CommandManager.HelpHelp.Command.Execute();
				}
				finally
				{
					Console.SetOut(console);
				}
				Assert.Equal("HtmlHelp: " + appRoot + "\\App.chm", output.ToString().Trim());

				File.Delete(appRoot + "/App.chm");
				mainForm.CommandManager.HelpHelp.Command.Execute();
				// With App.chm deleted, the command adds the message checked here to the trace log
				// in the program folder.
				Assert.Contains("帮助文件不存在", File.ReadAllText(appRoot + "/" + TracerLog.LOG_FILE));
				mainForm.Dispose();
			});
		}

		[Fact]
		public void RegisterStoresTheKeyReadOnlyAndAboutStillSaysNotRegistered()
		{
			Ui.Run(delegate
			{
				string appRoot = Folders.NewAppRoot();
				MainForm mainForm = Ui.Start(appRoot);
				string shown = null;
				Ui.Answer("AboutForm", delegate(Form about)
				{
					shown = Ui.Find<Label>(about, "_lblRegistered").Text;
					Ui.Find<Button>(about, "_btnOK").PerformClick();
				});
				mainForm.CommandManager.HelpAbout.Command.Execute();
				Assert.Equal("本产品尚未激活。", shown);

				Ui.AnswerForm("RegisterForm", "_btnOK", "_txtProductKey", "0123-4567-89AB-CDEF");
				mainForm.CommandManager.HelpRegister.Command.Execute();
				string keyFile = appRoot + "/" + AppConfiguration.KeyFile;
				Assert.Equal("0123-4567-89AB-CDEF", File.ReadAllText(keyFile));
				// The key file is stored read-only, and Register is greyed once the key is
				// written.
				Assert.True((File.GetAttributes(keyFile) & FileAttributes.ReadOnly) != 0);
				Assert.Null(mainForm.CommandManager.HelpRegister.Command);

				// The key was not made for this machine.
				Assert.False(mainForm.ValidateKey());
				shown = null;
				Ui.Answer("AboutForm", delegate(Form about)
				{
					shown = Ui.Find<Label>(about, "_lblRegistered").Text;
					Ui.Find<Button>(about, "_btnOK").PerformClick();
				});
				mainForm.CommandManager.HelpAbout.Command.Execute();
				Assert.Equal("本产品尚未激活。", shown);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void StatusMessagesAndTheAssistantPopup()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				mainForm.GetMessenger().Broadcast("正在打开项目文件", MessageType.Simple);
				StatusBar statusBar = Ui.Find<StatusBar>(mainForm, "statusBar");
				Assert.Equal("正在打开项目文件", statusBar.Panels[0].Text);

				// The popup is the open TaskbarNotifier form, found through Application.OpenForms.
				// It sits against the right edge of the primary screen's working area and is
				// hidden again after the 500 ms delay.
				mainForm.GetMessenger().CallAssistant("产品尚未激活", "请激活产品", 20, 100, 20);
				TaskbarNotifier notifier = null;
				foreach (Form form in Application.OpenForms)
					if (form is TaskbarNotifier)
						notifier = (TaskbarNotifier)form;
				Assert.True(notifier.Visible);
				Assert.Equal(Screen.PrimaryScreen.WorkingArea.Right, notifier.Right);
				new TracerTimer().Delay(500);
				Assert.False(notifier.Visible);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void SettingsTakeTheirDefaultsWithoutAConfigSection()
		{
			AppConfiguration.Configure();
			Assert.IsType<NetGUIFactory>(AppConfiguration.GUIFactory);
			Assert.Equal("Templates\\Projects.Config.xml", AppConfiguration.TemplateProjectList);
			Assert.Equal("Templates\\Files.Config.xml", AppConfiguration.TemplateFileList);
			Assert.Equal("App.chm", AppConfiguration.HelpFile);
			Assert.Equal("App.Key.dll", AppConfiguration.KeyFile);
			// A value that does not parse as an int falls back to the default given, here 7.
			Assert.Equal(7, AppConfiguration.ReadSetting(new System.Collections.Specialized.NameValueCollection { { "n", "x" } }, "n", 7));
		}

		/// <summary>
		/// Runs in an application domain whose config file sets Plain and a support site on this
		/// machine (a script that leaves a marker).
		/// </summary>
		private static void ConfiguredDomain()
		{
			// Runs in the other domain, so the result goes back as a string through SetData; the
			// method is static, so DoCallBack needs no object carried across domains.
			AppConfiguration.Configure();
			GUIFactory factory = AppConfiguration.GUIFactory;
			new HelpTechSupportCommand().Execute();
			AppDomain.CurrentDomain.SetData("result", factory.GetType().Name + " " + factory.CreateCommandMenu().GetType().Name
				+ " " + factory.CreateCommandBar().GetType().Name + " " + AppConfiguration.HelpFile);
		}

		[Fact]
		public void ConfigFileSetsPlainAndTheSupportSite()
		{
			string dir = Folders.NewTemp();
			string marker = dir + "/reached";
			// The support site is a shell script that writes a marker file; chmod makes it
			// runnable.
			File.WriteAllText(dir + "/site.sh", "#!/bin/sh\necho site > " + marker + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + dir + "/site.sh").WaitForExit();
			File.WriteAllText(dir + "/app.config",
				"<configuration><configSections><section name=\"AppConfiguration\" type=\"System.Configuration.NameValueSectionHandler\" /></configSections>" +
				"<AppConfiguration><add key=\"App.GUIFactory\" value=\"Plain\" /><add key=\"App.TechSupportSite\" value=\"" + dir + "/site.sh\" /></AppConfiguration></configuration>");

			AppDomainSetup setup = new AppDomainSetup();
			// Assemblies load from the test output, while settings come from the config file
			// written above.
			setup.ApplicationBase = Folders.Output;
			setup.ConfigurationFile = dir + "/app.config";
			AppDomain domain = AppDomain.CreateDomain("settings", null, setup);
			domain.DoCallBack(ConfiguredDomain);
			string result = (string)domain.GetData("result");
			AppDomain.Unload(domain);

			// HelpFile is not set in the config, so it keeps its default.
			Assert.Equal("PlainGUIFactory PlainCommandMenu PlainCommandBar App.chm", result);
			// The script runs apart from this test, so the marker is polled for up to 100 × 50 ms
			// = 5 s.
			for (int i = 0; i < 100 && !File.Exists(marker); i++)
				Thread.Sleep(50);
			Assert.True(File.Exists(marker));
		}
	}
}
