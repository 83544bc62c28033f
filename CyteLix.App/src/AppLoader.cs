/*
 * Shows a splash form, then on the first idle pass of the message loop configures tracing and
 * application settings, preloads and shows the main form, waits two seconds and closes the splash.
 */
using System;
using System.Windows.Forms;
using CyteLix.App;
using CyvaNo.SystemTracer;

namespace CyteLix.App
{
	/// <summary>
	/// 系统启动器
	/// </summary>
	public class AppLoader
	{
		private static ApplicationContext _context;
		private static SplashForm _splashForm;
		private static MainForm _mainForm;

		[STAThread]
		static void Main(string[] args)
		{
			_context = new ApplicationContext();
			_splashForm = new SplashForm();
			_mainForm = new MainForm(args);

			_splashForm.Show();

			Application.Idle += new EventHandler(OnAppIdle);
			Application.Run(_context);
		}

		private static void OnAppIdle(object sender, EventArgs e)
		{
			if(_context.MainForm == null)
			{
				// Unsubscribing first stops later idle passes from repeating startup; a new
				// delegate for the same static method removes the one added in Main.
				Application.Idle -= new EventHandler(OnAppIdle);

                _splashForm.StatusMessage = "正在配置系统监控数据...";
                TracerConfiguration.Configure(Application.StartupPath); //配置监控参数

				_splashForm.StatusMessage = "正在初始化应用程序数据，请稍候...";
				AppConfiguration.Configure(); //配置应用参数
                
				_mainForm.PreLoad();
				_context.MainForm = _mainForm;
				_context.MainForm.Show();

				TracerTimer timer = new TracerTimer();
				timer.Delay( 2 * 1000 );

				_splashForm.Close();
			}
		}
	}
}
