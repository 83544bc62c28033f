/*
 * Drives the File menu of the main window through its command objects on the UI thread. Each
 * dialog, message box or file dialog is answered through Ui before the command that opens it runs,
 * and message-box captions are collected where the number of prompts matters. Results are checked
 * in the open project, the tree, the command slots (null means greyed) and the project file read
 * back from disk.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CyteLix.App;
using CyteLix.Objects;
using CyteLix.Services;
using CyvaNo.Command;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// The File menu, through the main window's commands.
	/// </summary>
	public class FileTests
	{
		/// <summary>
		/// Writes the first project info row and marks the project changed, which is what makes
		/// Close, Open, New and exit prompt, and what lets Save write at all.
		/// </summary>
		private static void SetInfo(MainForm mainForm, string value)
		{
			mainForm.TheProject.ProjectFile.Tables[ProjectInfoTable.TABLE_NAME].Rows[0][ProjectInfoTable.VALUE_FIELD] = value;
			mainForm.TheProject.IsChanged = true;
		}

		/// <summary>
		/// Reads the saved file into a fresh ProjectFile, so it shows what reached disk rather than
		/// the project in memory; DBNull there means the value was never saved.
		/// </summary>
		private static object SavedInfo(string projectFile)
		{
			return new XmlFileManager().Open(new ProjectFile(), projectFile).Tables[ProjectInfoTable.TABLE_NAME].Rows[0][ProjectInfoTable.VALUE_FIELD];
		}

		[Fact]
		public void NewProjectFromTheTemplateChosenInTheDialog()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "城南小学");

				Assert.Equal("城南小学.bbp", mainForm.TheProject.ProjectFileName);
				Assert.True(File.Exists(dir + "/城南小学.bbp"));
				Assert.True(File.Exists(dir + "/商务标/投标函.doc"));
				Assert.Equal("城南小学", Ui.Tree(mainForm).Nodes[0].Text);
				// The root holds the template's folder and its top-level file.
				Assert.Equal(2, Ui.Tree(mainForm).Nodes[0].Nodes.Count);
				Assert.IsType<FileCloseCommand>(mainForm.CommandManager.FileClose.Command);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void AnEmptyNameIsRefusedAndTheDialogStaysOpen()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string location = Folders.NewTemp();
				List<string> captions = new List<string>();
				bool stayedOpen = false;
				Ui.Answer("NewProjectForm", delegate(Form dialog)
				{
					// Queued before the first OK, which is clicked with an empty name and must
					// bring up exactly one message box while the dialog stays visible.
					Ui.AnswerMessageBox(DialogResult.OK, captions);
					Ui.Find<Button>(dialog, "_btnOK").PerformClick();
					stayedOpen = dialog.Visible;
					Ui.Find<TextBox>(dialog, "_txtName").Text = "二号";
					Ui.Find<TextBox>(dialog, "_txtLocation").Text = location;
					Ui.Find<Button>(dialog, "_btnOK").PerformClick();
				});
				mainForm.CommandManager.FileNew.Command.Execute();

				Assert.Equal(new[] { "新建标书项目" }, captions);
				Assert.True(stayedOpen);
				Assert.Equal("二号.bbp", mainForm.TheProject.ProjectFileName);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void OpenAProjectAndCancelKeepsTheOldOne()
		{
			Ui.Run(delegate
			{
				Project made = Folders.NewProject("旧项目");
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				// The dialog answer uses forward slashes while the project keeps its working
				// directory with backslashes, hence the two Replace calls.
				Ui.AnswerFileDialog(made.WorkingDirectory.Replace('\\', '/') + "/旧项目.bbp");
				mainForm.CommandManager.FileOpen.Command.Execute();
				Assert.Equal("旧项目.bbp", mainForm.TheProject.ProjectFileName);
				Assert.Equal(made.WorkingDirectory.Replace('/', '\\'), mainForm.TheProject.WorkingDirectory);
				Assert.Equal("旧项目", Ui.Tree(mainForm).Nodes[0].Text);

				// A changed project asks first; Cancel keeps it, for Open and for New.
				Project old = mainForm.TheProject;
				SetInfo(mainForm, "改");
				Ui.AnswerMessageBox(DialogResult.Cancel, null);
				mainForm.CommandManager.FileOpen.Command.Execute();
				Ui.AnswerMessageBox(DialogResult.Cancel, null);
				mainForm.CommandManager.FileNew.Command.Execute();
				Assert.Same(old, mainForm.TheProject);
				mainForm.TheProject = null;
				mainForm.Dispose();
			});
		}

		[Fact]
		public void CloseAsksToSaveAChangedProject()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "关闭");
				Command close = mainForm.CommandManager.FileClose.Command;
				List<string> captions = new List<string>();

				SetInfo(mainForm, "取消");
				Ui.AnswerMessageBox(DialogResult.Cancel, captions);
				close.Execute();
				Assert.NotNull(mainForm.TheProject);

				// Closing with a file node selected still leaves the selection-bound commands
				// checked below null.
				Ui.Tree(mainForm).SelectedNode = Ui.Tree(mainForm).Nodes[0].Nodes[1];
				Ui.AnswerMessageBox(DialogResult.No, captions);
				close.Execute();
				Assert.Null(mainForm.TheProject);
				Assert.Empty(Ui.Tree(mainForm).Nodes);
				CommandManager commands = mainForm.CommandManager;
				Assert.Null(commands.FileClose.Command);
				Assert.Null(commands.EditMoveSelectionUp.Command);
				Assert.Null(commands.EditMoveSelectionDown.Command);
				Assert.Null(commands.EditFind.Command);
				Assert.Null(commands.BuildClearMarks.Command);
				// No closes without writing, so the file on disk still has no value.
				Assert.IsType<System.DBNull>(SavedInfo(dir + "/关闭.bbp"));

				dir = Ui.NewProject(mainForm, "保存");
				SetInfo(mainForm, "是");
				Ui.AnswerMessageBox(DialogResult.Yes, captions);
				mainForm.CommandManager.FileClose.Command.Execute();
				Assert.Null(mainForm.TheProject);
				Assert.Equal("是", SavedInfo(dir + "/保存.bbp"));
				// All three prompts, answered Cancel, No and Yes, use the same caption.
				Assert.Equal(new[] { "项目信息", "项目信息", "项目信息" }, captions);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void SaveWritesOnlyAChangedProjectAndGreysItself()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "保存");
				// Kept as its own instance so it can still run after Save greys the menu's slot to
				// null.
				Command save = new FileSaveCommand(mainForm);

				mainForm.TheProject.ProjectFile.Tables[ProjectInfoTable.TABLE_NAME].Rows[0][ProjectInfoTable.VALUE_FIELD] = "未标记";
				mainForm.TheProject.IsChanged = false;
				mainForm.CommandManager.FileSave.Command = save;
				// Nothing is written while IsChanged is false, even though the table was edited.
				save.Execute();
				Assert.IsType<System.DBNull>(SavedInfo(dir + "/保存.bbp"));
				Assert.Null(mainForm.CommandManager.FileSave.Command);

				SetInfo(mainForm, "已改");
				save.Execute();
				Assert.Equal("已改", SavedInfo(dir + "/保存.bbp"));
				Assert.False(mainForm.TheProject.IsChanged);

				// A failed write is told to the user and leaves the project changed.
				Directory.Delete(dir, true);
				SetInfo(mainForm, "失败");
				List<string> captions = new List<string>();
				Ui.AnswerMessageBox(DialogResult.OK, captions);
				save.Execute();
				Assert.Single(captions);
				Assert.True(mainForm.TheProject.IsChanged);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void SaveAsMakesANewProjectFolderFromTheOpenOne()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				Ui.NewProject(mainForm, "原件");
				SetInfo(mainForm, "未保存的修改");
				string target = Folders.NewTemp() + "/副本";
				Ui.AnswerFileDialog(target);
				mainForm.CommandManager.FileSaveAs.Command.Execute();
				// Save As writes the in-memory change into the new file; the window then switches
				// to the copy, with the template's files beside it.
				Assert.Equal("未保存的修改", SavedInfo(target + "/副本.bbp"));

				Assert.Equal("副本.bbp", mainForm.TheProject.ProjectFileName);
				Assert.True(File.Exists(target + "/副本.bbp"));
				Assert.True(File.Exists(target + "/商务标/投标函.doc"));
				Assert.Equal("副本", Ui.Tree(mainForm).Nodes[0].Text);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void SaveAsTemplateListsTheProjectAsATemplate()
		{
			Ui.Run(delegate
			{
				string appRoot = Folders.NewAppRoot();
				MainForm mainForm = Ui.Start(appRoot);
				Ui.NewProject(mainForm, "我的模板");
				mainForm.CommandManager.FileSaveAsTemplate.Command.Execute();

				Assert.True(File.Exists(appRoot + "/Templates/我的模板/商务标/投标函.doc"));
				NewProjectForm dialog = new NewProjectForm(mainForm);
				dialog.Show();
				ListBox templates = Ui.Find<ListBox>(dialog, "_lstTemplates");
				// One shipped template plus the one just saved; index 1 is the new one, and its
				// path is built with backslashes.
				Assert.Equal(2, templates.Items.Count);
				templates.SelectedIndex = 1;
				Assert.Equal(appRoot + "\\Templates\\我的模板\\我的模板.bbp", dialog.TemplateName);
				dialog.Dispose();
				mainForm.Dispose();
			});
		}

		[Fact]
		public void ClosingAsksAndCancelKeepsTheWindowOpen()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				Ui.NewProject(mainForm, "退出");
				SetInfo(mainForm, "改");
				Ui.AnswerMessageBox(DialogResult.Cancel, null);
				mainForm.Close();
				// Cancel on the exit prompt stops the close, so the window and the project stay.
				Assert.True(mainForm.Visible);
				Assert.NotNull(mainForm.TheProject);
				// Word is still there: a document loads into the workspace.
				Ui.Tree(mainForm).SelectedNode = Ui.Tree(mainForm).Nodes[0].Nodes[1];
				mainForm.CommandManager.ViewOpen.Command.Execute();
				Assert.Equal(0, mainForm.WindowManager.Workspace.WordSheet.FindString("{工程名称}"));

				Ui.AnswerMessageBox(DialogResult.No, null);
				mainForm.CommandManager.FileExit.Command.Execute();
				// No closes without saving; afterwards the form may be either disposed or only
				// hidden.
				Assert.True(mainForm.IsDisposed || !mainForm.Visible);
			});
		}
	}
}
