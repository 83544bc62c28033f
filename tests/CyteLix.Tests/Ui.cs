using System;
using System.Collections.Generic;
using System.Linq;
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
		/// File > New answered with that name in a new folder; the project's folder.
		/// </summary>
		public static string NewProject(MainForm mainForm, string name)
		{
			string location = Folders.NewTemp();
			AnswerForm("NewProjectForm", "_btnOK", "_txtName", name, "_txtLocation", location);
			mainForm.CommandManager.FileNew.Command.Execute();
			return location + "/" + name;
		}

		/// <summary>
		/// The document tree of the main window.
		/// </summary>
		public static TreeView Tree(MainForm mainForm)
		{
			return Find<TreeView>(mainForm.WindowManager.ProjectDocExplorer, "treeView");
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
				foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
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
		/// Answers the next message box with that result; its caption goes into captions.
		/// </summary>
		public static void AnswerMessageBox(DialogResult result, List<string> captions)
		{
			Answer("MessageBoxForm", delegate(Form box)
			{
				if (captions != null)
					captions.Add(box.Text);
				box.DialogResult = result;
			});
		}

		/// <summary>
		/// Answers the next file dialog with that file: typed as its file name, then Open or Save.
		/// </summary>
		public static void AnswerFileDialog(string fileName)
		{
			Answer("DialogForm", delegate(Form dialog)
			{
				foreach (Control control in All(dialog))
				{
					ComboBox box = control as ComboBox;
					if (box != null && box.DropDownStyle != ComboBoxStyle.DropDownList)
						box.Text = fileName;
				}
				foreach (Control control in All(dialog))
					if (control is Button && (control.Text == "Open" || control.Text == "Save"))
						((Button)control).PerformClick();
			});
		}

		/// <summary>
		/// Answers the next form of that type: the text boxes named get their text, then the
		/// button named is clicked.
		/// </summary>
		public static void AnswerForm(string formType, string button, params string[] nameAndText)
		{
			Answer(formType, delegate(Form form)
			{
				for (int i = 0; i < nameAndText.Length; i += 2)
					Find<Control>(form, nameAndText[i]).Text = nameAndText[i + 1];
				Find<Button>(form, button).PerformClick();
			});
		}

		/// <summary>
		/// The control of that name in the form.
		/// </summary>
		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static IEnumerable<Control> All(Control parent)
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
