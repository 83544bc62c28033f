using System;
using System.Threading;
using System.Windows.Forms;
using CyteLix.App;
using CyvaNo.SystemTracer;

namespace CyteLix.Tests
{
	/// <summary>
	/// Runs a test's windows on a thread of their own, builds the main window as AppLoader does,
	/// and answers modal dialogs and message boxes from a UI timer.
	/// </summary>
	public static class Ui
	{
		/// <summary>
		/// Runs the body on an STA thread of its own and rethrows what it threw.
		/// </summary>
		public static void Run(Action body)
		{
			Exception error = null;
			Thread thread = new Thread(delegate()
			{
				try { body(); }
				catch (Exception e) { error = e; }
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
				throw new Exception(error.Message, error);
		}

		/// <summary>
		/// The main window as AppLoader makes it: built, then tracer and settings configured on the
		/// program folder given, then preloaded and shown.
		/// </summary>
		public static MainForm Start(string appRoot)
		{
			MainForm mainForm = new MainForm(new string[0]);
			TracerConfiguration.Configure(appRoot);
			AppConfiguration.Configure();
			mainForm.PreLoad();
			mainForm.Show();
			Application.DoEvents();
			return mainForm;
		}

		/// <summary>
		/// When a visible form of that type (a MessageBox: "MessageBoxForm") comes up, answer it.
		/// </summary>
		public static void Answer(string formType, Action<Form> answer)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Visible && form.GetType().Name == formType)
					{
						timer.Stop();
						timer.Dispose();
						answer(form);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Answers the next message box with that button; its caption goes into captions.
		/// </summary>
		public static void AnswerMessageBox(DialogResult result, System.Collections.Generic.List<string> captions)
		{
			Answer("MessageBoxForm", delegate(Form box)
			{
				if (captions != null)
					captions.Add(box.Text);
				Click(box, result);
			});
		}

		/// <summary>
		/// Clicks the button of that result in the form.
		/// </summary>
		public static void Click(Form form, DialogResult result)
		{
			foreach (Control control in All(form))
			{
				Button button = control as Button;
				if (button != null && button.DialogResult == result)
				{
					button.PerformClick();
					return;
				}
			}
			form.DialogResult = result;
		}

		/// <summary>
		/// The control of that name in the form.
		/// </summary>
		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in All(child))
					yield return grandChild;
			}
		}
	}
}
