/*
 * Each test starts the main form on a fresh program folder inside Ui.Run, makes a new project and
 * then drives it as a user would. It executes commands from mainForm.CommandManager, fills in and
 * clicks named controls in the dialogs those commands open, and sets answers for message boxes and
 * the register dialog before the command that raises them. Results are checked in the project's
 * info table, in the document files on disc and in the find dialog's result list. Every test
 * disposes the main form at its end.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CyteLix.App;
using CyteLix.Objects;
using CyteLix.Services;
using CyvaNo.CustomUI;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// Getting, setting, clearing, finding and replacing the fields of the
	/// documents. Set texts, Clear marks and Replace stay behind the licence check: no key is made,
	/// so the tests see them refused, and do their work through the word sheet as they call it.
	/// </summary>
	public class BuildTests
	{
		private static TreeNode Root(MainForm mainForm)
		{
			return Ui.Tree(mainForm).Nodes[0];
		}

		private static DataTable Info(MainForm mainForm)
		{
			return mainForm.TheProject.ProjectFile.Tables[ProjectInfoTable.TABLE_NAME];
		}

		/// <summary>
		/// Gives the first visible TaskbarNotifier among the open forms, or null while none is
		/// showing; the tests use it as proof that the assistant popped.
		/// </summary>
		private static TaskbarNotifier Assistant()
		{
			foreach (Form form in Application.OpenForms)
				if (form is TaskbarNotifier && form.Visible)
					return (TaskbarNotifier)form;
			return null;
		}

		[Fact]
		public void GetTextsPutsEveryFieldUnderTheNodeIntoTheInfoTable()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "检索");
				File.AppendAllText(dir + "/封面.doc", "工期：{工期}\n");
				File.AppendAllText(dir + "/商务标/投标函.doc", "质量：{质量}\n");
				Ui.Tree(mainForm).SelectedNode = Root(mainForm);
				mainForm.CommandManager.BuildGetTexts.Command.Execute();

				// Six rows: two for the added 工期 and 质量 fields on top of the four that the next
				// test also starts from.
				Assert.Equal(6, Info(mainForm).Rows.Count);
				Assert.Single(Info(mainForm).Select("信息名称='工期'"));
				Assert.Single(Info(mainForm).Select("信息名称='质量'"));
				// After the fields are gathered, the tab holding the info explorer must be the
				// selected one.
				Assert.Same(mainForm.WindowManager.ProjectInfoExplorer.Parent, ((CyvaNo.CommonCtrl.Controls.TabSheet)mainForm.WindowManager.ProjectInfoExplorer.Parent).TabWidget.SelectedTab);
				mainForm.CommandManager.FileSave.Command.Execute();
				// Reopening the saved .bbp file from disc shows that the six rows were written
				// out, not only kept in memory.
				Assert.Equal(6, new ProjectManager().Open(dir.Replace('/', '\\') + "\\检索.bbp").ProjectFile.Tables[ProjectInfoTable.TABLE_NAME].Rows.Count);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void GetTextsAsksPastEightDocuments()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "多文档");
				string guid = mainForm.TheProject.ProjectFile.FileGuid;
				// Seven added documents plus the project's own two make nine, more than eight, so
				// gathering fields first asks for confirmation, whose caption is recorded.
				for (int i = 0; i < 7; i++)
				{
					string doc = Folders.NewTemp() + "/附件.doc";
					File.WriteAllText(doc, "{字段" + i + "}");
					new ProjectManager().AddDocument(mainForm.TheProject, guid, doc, "附件" + i);
				}
				List<string> captions = new List<string>();
				Ui.Tree(mainForm).SelectedNode = Root(mainForm);
				Ui.AnswerMessageBox(DialogResult.No, captions);
				mainForm.CommandManager.BuildGetTexts.Command.Execute();
				Assert.Equal(new[] { "检索文档信息" }, captions);
				// Answering No leaves the table at four rows; answering Yes adds one row for each
				// 字段i, giving 4 + 7 = 11.
				Assert.Equal(4, Info(mainForm).Rows.Count);

				Ui.AnswerMessageBox(DialogResult.Yes, captions);
				mainForm.CommandManager.BuildGetTexts.Command.Execute();
				Assert.Equal(11, Info(mainForm).Rows.Count);
				mainForm.TheProject = null;
				mainForm.Dispose();
			});
		}

		[Fact]
		public void SetTextsClearMarksAndReplaceAreRefusedWithoutAKey()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "未激活");
				string cover = File.ReadAllText(dir + "/封面.doc");
				Info(mainForm).Rows[0][ProjectInfoTable.VALUE_FIELD] = "城南小学";
				Ui.Tree(mainForm).SelectedNode = Root(mainForm);

				// Counts register dialogs and cancels each one; both refused commands must show
				// it, so the count ends at 2.
				int registerShown = 0;
				Ui.Answer("RegisterForm", delegate(Form dialog) { registerShown++; Ui.Find<Button>(dialog, "_btnCancel").PerformClick(); });
				mainForm.CommandManager.BuildSetTexts.Command.Execute();
				Assert.NotNull(Assistant());
				Ui.Answer("RegisterForm", delegate(Form dialog) { registerShown++; Ui.Find<Button>(dialog, "_btnCancel").PerformClick(); });
				mainForm.CommandManager.BuildClearMarks.Command.Execute();
				Assert.Equal(2, registerShown);

				mainForm.CommandManager.EditFind.Command.Execute();
				FindForm find = (FindForm)Application.OpenForms[Application.OpenForms.Count - 1];
				Ui.Find<TextBox>(find, "_txtFind").Text = "{工程名称}";
				Ui.Find<TextBox>(find, "_txtReplaceMent").Text = "城南";
				// Row 1 is the cover; the replace is refused without a key, so its result cell
				// stays empty.
				Ui.Find<ListView>(find, "_lvResult").Items[1].Selected = true;
				Ui.Find<Button>(find, "_btnReplace").PerformClick();
				Assert.Equal("", Ui.Find<ListView>(find, "_lvResult").Items[1].SubItems[2].Text);
				find.Close();

				mainForm.TheProject = null;
				mainForm.WindowManager.Workspace.RefreshEditors();
				// The cover on disc still matches the text read at the start, so none of the
				// refused commands wrote to it.
				Assert.Equal(cover, File.ReadAllText(dir + "/封面.doc"));
				mainForm.Dispose();
			});
		}

		[Fact]
		public void FieldsAreSetAndClearedThroughTheWordSheet()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				string dir = Ui.NewProject(mainForm, "写入");
				WindowManager windows = mainForm.WindowManager;
				foreach (string guid in new ProjectManager().GetFileGuids(mainForm.TheProject, mainForm.TheProject.ProjectFile.FileGuid))
				{
					new ViewOpenCommand(mainForm, guid).Execute();
					// Every document gets the name with its braces kept, so the letter still reads
					// {城南小学} at the end.
					windows.Workspace.WordSheet.ReplaceDocumentText("{工程名称}", "{城南小学}", false, false);
				}
				new ViewOpenCommand(mainForm, new ProjectManager().GetFileGuid(mainForm.TheProject, mainForm.TheProject.WorkingDirectory + "\\封面.doc")).Execute();
				// Only the cover, which is opened last, loses its braces; this gives the plain
				// 城南小学 and 投标单位 in the expected file text.
				windows.Workspace.WordSheet.ReplaceDocumentText("{", "", false, false);
				windows.Workspace.WordSheet.ReplaceDocumentText("}", "", false, false);

				// The box raised on closing is answered No; the asserts that follow still expect
				// the word sheet's edits on disc.
				Ui.AnswerMessageBox(DialogResult.No, null);
				mainForm.CommandManager.FileClose.Command.Execute();
				Assert.Equal("城南小学\n投标文件\n\n投标单位：投标单位\n", File.ReadAllText(dir + "/封面.doc", Encoding.UTF8));
				Assert.Contains("承担{城南小学}的", File.ReadAllText(dir + "/商务标/投标函.doc", Encoding.UTF8));
				mainForm.Dispose();
			});
		}

		[Fact]
		public void FindListsFindsOpensAndRemovesDocuments()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				Ui.NewProject(mainForm, "查找");
				Ui.Tree(mainForm).SelectedNode = Root(mainForm);
				mainForm.CommandManager.EditFind.Command.Execute();
				FindForm find = (FindForm)Application.OpenForms[Application.OpenForms.Count - 1];
				ListView list = Ui.Find<ListView>(find, "_lvResult");
				Assert.Equal("商务标\\投标函.doc", list.Items[0].SubItems[1].Text);
				Assert.Equal("封面.doc", list.Items[1].SubItems[1].Text);

				Ui.Find<TextBox>(find, "_txtFind").Text = "招标单位";
				Ui.Find<RadioButton>(find, "_ratAll").Checked = true;
				Ui.Find<Button>(find, "_btnOK").PerformClick();
				// ">0" marks a document with matches and "0" one without; 招标单位 is found only in
				// the letter.
				Assert.Equal(">0", list.Items[0].SubItems[2].Text);
				Assert.Equal("0", list.Items[1].SubItems[2].Text);

				Ui.Find<TextBox>(find, "_txtFind").Text = "投标文件";
				Ui.Find<RadioButton>(find, "_ratSelected").Checked = true;
				list.Items[1].Selected = true;
				Ui.Find<Button>(find, "_btnOK").PerformClick();
				Assert.Equal(">0", list.Items[1].SubItems[2].Text);
				// With _ratSelected only the selected cover is searched, so row 0 keeps its ">0"
				// from the previous search.
				Assert.Equal(">0", list.Items[0].SubItems[2].Text);

				list.Items[1].Selected = false;
				list.Items[0].Selected = true;
				Ui.Find<Button>(find, "_btnOpen").PerformClick();
				// Opening the letter loads it into the word sheet, whose text holds four
				// brace-marked fields.
				Assert.Equal(4, mainForm.WindowManager.Workspace.WordSheet.GetDocumentTexts("{", "}").Count);
				Ui.Find<Button>(find, "_btnRemove").PerformClick();
				// Remove takes the selected letter out of the list, leaving only the cover.
				Assert.Single(list.Items);
				Ui.Find<Button>(find, "_btnHelp").PerformClick();
				Assert.NotNull(Assistant());
				find.Close();
				mainForm.Dispose();
			});
		}
	}
}
