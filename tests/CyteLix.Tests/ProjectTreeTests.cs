/*
 * Drives the project commands against a new project made from the shipped template, whose tree
 * root has a folder at index 0 and a file at index 1. Each test selects a node, answers the dialog
 * or message box the command will raise, and runs the command. It then checks the files on disk,
 * the tree nodes, and the row count of the file tree table, which starts at 3 for this template.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyteLix.App;
using CyteLix.Objects;
using CyvaNo.Command;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// Adding, deleting, renaming and moving in the project, and the document tree.
	/// </summary>
	public class ProjectTreeTests
	{
		/// <summary>
		/// A main window with a new project; the tree's root.
		/// </summary>
		private static TreeNode Open(out MainForm mainForm, out string dir)
		{
			// Each call gets its own program folder, so the tests share no files.
			mainForm = Ui.Start(Folders.NewAppRoot());
			dir = Ui.NewProject(mainForm, "树");
			return Ui.Tree(mainForm).Nodes[0];
		}

		private static void Select(MainForm mainForm, TreeNode node)
		{
			Ui.Tree(mainForm).SelectedNode = node;
		}

		private static int Rows(MainForm mainForm)
		{
			// Counts rows in memory, not in the saved file.
			return mainForm.TheProject.ProjectFile.Tables[BidFileTreeTable.TABLE_NAME].Rows.Count;
		}

		/// <summary>
		/// The command menu on screen, from the tool strips Mono's ToolStripManager keeps.
		/// </summary>
		private static CommandMenu OpenMenu()
		{
			// Reads a private static list of weak references by name, so this breaks if the
			// runtime's ToolStripManager lacks a field called toolstrips of that type; null is
			// returned when no command menu is showing.
			FieldInfo field = typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static);
			foreach (System.WeakReference reference in (List<System.WeakReference>)field.GetValue(null))
			{
				CommandMenu menu = reference.Target as CommandMenu;
				// Collected references give a null Target, which the as cast leaves null, so they
				// are skipped.
				if (menu != null && menu.Visible)
					return menu;
			}
			return null;
		}

		[Fact]
		public void AddNewFileFromAFileTemplateAndATakenNameIsRefused()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				Select(mainForm, root.Nodes[0]);
				Ui.AnswerForm("NewFileForm", "_btnOK", "_txtName", "报价单");
				mainForm.CommandManager.ProjectAddNewFile.Command.Execute();
				Assert.True(File.Exists(dir + "/商务标/报价单.doc"));
				// The new file goes into the folder as a .doc after the document already there,
				// and adds one row.
				Assert.Equal("报价单", root.Nodes[0].Nodes[1].Text);
				Assert.Equal(4, Rows(mainForm));

				Select(mainForm, root.Nodes[0]);
				Ui.AnswerForm("NewFileForm", "_btnOK", "_txtName", "投标函");
				mainForm.CommandManager.ProjectAddNewFile.Command.Execute();
				// A taken name adds no row and leaves the project unchanged.
				Assert.Equal(4, Rows(mainForm));
				Assert.False(mainForm.TheProject.IsChanged);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void AddExistingFileCopiesItIntoTheFolder()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				string existing = Folders.NewTemp() + "/工程量清单.xls";
				File.WriteAllText(existing, "[Sheet1]\n");
				Select(mainForm, root.Nodes[0]);
				Ui.AnswerFileDialog(existing);
				mainForm.CommandManager.ProjectAddExistingFile.Command.Execute();

				Assert.True(File.Exists(dir + "/商务标/工程量清单.xls"));
				Assert.Equal("工程量清单", root.Nodes[0].Nodes[1].Text);
				// The image index follows the file type, here Excel for the .xls.
				Assert.Equal((int)BidFileType.Excel, root.Nodes[0].Nodes[1].ImageIndex);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void NewFolderAndATakenNameIsRefused()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				Select(mainForm, root.Nodes[0]);
				Ui.AnswerForm("NewFolderForm", "_btnOK", "_txtFolderName", "资质");
				mainForm.CommandManager.ProjectAddNewFolder.Command.Execute();
				Assert.True(Directory.Exists(dir + "/商务标/资质"));
				Assert.Equal("资质", root.Nodes[0].Nodes[1].Text);

				Select(mainForm, root.Nodes[0]);
				Ui.AnswerForm("NewFolderForm", "_btnOK", "_txtFolderName", "资质");
				mainForm.CommandManager.ProjectAddNewFolder.Command.Execute();
				// The second 资质 is refused, so there is still only one added row over the
				// template's three.
				Assert.Equal(4, Rows(mainForm));
				mainForm.Dispose();
			});
		}

		[Fact]
		public void DeleteAFileAndAFolderButNotTheRoot()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				List<string> captions = new List<string>();
				Select(mainForm, root);
				// The root cannot be deleted, so Delete is greyed while it is selected.
				Assert.Null(mainForm.CommandManager.EditDelete.Command);

				Select(mainForm, root.Nodes[1]);
				Ui.AnswerMessageBox(DialogResult.OK, captions);
				mainForm.CommandManager.EditDelete.Command.Execute();
				Assert.False(File.Exists(dir + "/封面.doc"));

				Select(mainForm, root.Nodes[0]);
				// Cancel keeps the folder; the next OK removes it along with the document inside,
				// leaving no nodes and no rows.
				Ui.AnswerMessageBox(DialogResult.Cancel, captions);
				mainForm.CommandManager.EditDelete.Command.Execute();
				Assert.True(Directory.Exists(dir + "/商务标"));
				Ui.AnswerMessageBox(DialogResult.OK, captions);
				mainForm.CommandManager.EditDelete.Command.Execute();
				Assert.False(Directory.Exists(dir + "/商务标"));
				Assert.Empty(root.Nodes);
				Assert.Equal(0, Rows(mainForm));
				// The file and folder prompts use different captions, and the folder prompt
				// appears each time.
				Assert.Equal(new[] { "删除文件", "删除文件夹", "删除文件夹" }, captions);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void RenameAFolderItsChildrenFollowAndTheProjectFile()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				string shown = null;
				Select(mainForm, root.Nodes[0]);
				Ui.Answer("RenameForm", delegate(Form dialog)
				{
					shown = Ui.Find<TextBox>(dialog, "_txtNewName").Text;
					Ui.Find<TextBox>(dialog, "_txtNewName").Text = "商务部分";
					Ui.Find<Button>(dialog, "_btnOK").PerformClick();
				});
				mainForm.CommandManager.EditRename.Command.Execute();
				// The rename dialog opens filled with the current name.
				Assert.Equal("商务标", shown);
				Assert.True(File.Exists(dir + "/商务部分/投标函.doc"));
				Assert.Equal("商务部分", root.Nodes[0].Text);

				// The document below opens from its new path.
				Select(mainForm, root.Nodes[0].Nodes[0]);
				mainForm.CommandManager.ViewOpen.Command.Execute();
				// Four placeholder texts between braces are found in the document, read from its
				// new path.
				Assert.Equal(4, mainForm.WindowManager.Workspace.WordSheet.GetDocumentTexts("{", "}").Count);

				Select(mainForm, root);
				Ui.AnswerForm("RenameForm", "_btnOK", "_txtNewName", "新树");
				mainForm.CommandManager.EditRename.Command.Execute();
				// Renaming the root renames the project file in the same folder.
				Assert.True(File.Exists(dir + "/新树.bbp"));
				Assert.Equal("新树", root.Text);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void MoveUpAndDownInTheTreeAndTheTable()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				TreeNode cover = root.Nodes[1];
				Select(mainForm, cover);
				mainForm.CommandManager.EditMoveSelectionUp.Command.Execute();
				Assert.Same(cover, root.Nodes[0]);
				// Moving up also rewrites the sort field of the row for 封面.doc, to 0 here, and
				// enables Save.
				Assert.Equal(0, mainForm.TheProject.ProjectFile.Tables[BidFileTreeTable.TABLE_NAME].Select("相对路径='封面.doc'")[0]["排序号"]);
				Assert.IsType<FileSaveCommand>(mainForm.CommandManager.FileSave.Command);

				Select(mainForm, cover);
				mainForm.CommandManager.EditMoveSelectionDown.Command.Execute();
				Assert.Same(cover, root.Nodes[1]);
				mainForm.CommandManager.FileSave.Command.Execute();
				// Saving after the move back clears IsChanged.
				Assert.False(mainForm.TheProject.IsChanged);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void TreeCommandsFollowTheNodeDoubleClickOpensAndFoldersOpenAndClose()
		{
			Ui.Run(delegate
			{
				MainForm mainForm; string dir;
				TreeNode root = Open(out mainForm, out dir);
				CommandManager commands = mainForm.CommandManager;
				TreeNode folder = root.Nodes[0];

				Select(mainForm, folder);
				// Commands follow the node type: a folder enables adding and folder delete but not
				// opening, while a file enables opening, file delete and BuildGetTexts.
				Assert.Null(commands.ViewOpen.Command);
				Assert.IsType<ProjectAddNewFileCommand>(commands.ProjectAddNewFile.Command);
				Assert.IsType<ProjectDeleteFolderCommand>(commands.EditDelete.Command);
				Select(mainForm, root.Nodes[1]);
				Assert.IsType<ViewOpenCommand>(commands.ViewOpen.Command);
				Assert.Null(commands.ProjectAddNewFile.Command);
				Assert.IsType<ProjectDeleteFileCommand>(commands.EditDelete.Command);
				Assert.IsType<BuildGetTextsCommand>(commands.BuildGetTexts.Command);

				// OnDoubleClick is protected, so it is called by reflection; it opens the selected
				// file, whose braces hold the two texts checked.
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(Ui.Tree(mainForm), new object[] { System.EventArgs.Empty });
				Assert.Equal(new System.Collections.ArrayList { "工程名称", "投标单位" },
					mainForm.WindowManager.Workspace.WordSheet.GetDocumentTexts("{", "}"));

				folder.Expand();
				// The folder's image index changes on expand and changes back on collapse.
				Assert.Equal(6, folder.ImageIndex);
				folder.Collapse();
				Assert.Equal(1, folder.ImageIndex);

				Select(mainForm, folder);
				// A right-button mouse-up with a folder selected pops up the command menu, which
				// is found through OpenMenu and closed before disposing.
				typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(Ui.Tree(mainForm), new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
				CommandMenu menu = OpenMenu();
				Assert.NotNull(menu);
				Assert.Equal("添加(&D)", menu.Items[0].Text);
				menu.Close();
				mainForm.Dispose();
			});
		}
	}
}
