/*
 * Runs each test on its own thread with Ui.Run and a main window built on a fresh program folder.
 * Each test drives the CommandManager's commands and disposes the window at the end. The tests
 * cover opening a tree document into the workspace, switching between the two explorer tabs, and
 * toggling the standard bar with its check mark. They also cover editing the project info grid,
 * where FileSave holds a command only while the project has unsaved changes.
 */
using System.Data;
using System.Windows.Forms;
using CyteLix.App;
using CyteLix.Objects;
using CyvaNo.CommonCtrl.Controls;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// The View menu and the project info window.
	/// </summary>
	public class ViewTests
	{
		/// <summary>
		/// The document tab, then a click in its tree: the focus leaves the info grid.
		/// </summary>
		private static void LeaveForTheTree(MainForm mainForm)
		{
			// Brings the document tab forward before focusing the tree, so the focus moves out of
			// the info grid.
			mainForm.CommandManager.ViewProjectDocExplorer.Command.Execute();
			Ui.Tree(mainForm).Focus();
		}

		[Fact]
		public void OpenDocumentLoadsItIntoTheWorkspace()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				Ui.NewProject(mainForm, "打开");
				// Selects the second child of the project's root node in the new project.
				Ui.Tree(mainForm).SelectedNode = Ui.Tree(mainForm).Nodes[0].Nodes[1];
				mainForm.CommandManager.ViewOpen.Command.Execute();
				// FindString gives 0, so the field text sits at the very start of the loaded
				// document.
				Assert.Equal(0, mainForm.WindowManager.Workspace.WordSheet.FindString("{工程名称}"));
				mainForm.Dispose();
			});
		}

		[Fact]
		public void ExplorerCommandsSwitchTheTab()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				TabSheet docSheet = (TabSheet)mainForm.WindowManager.ProjectDocExplorer.Parent;
				mainForm.CommandManager.ViewProjectInfoExplorer.Command.Execute();
				Assert.Same(mainForm.WindowManager.ProjectInfoExplorer.Parent, docSheet.TabWidget.SelectedTab);
				mainForm.CommandManager.ViewProjectDocExplorer.Command.Execute();
				Assert.Same(docSheet, docSheet.TabWidget.SelectedTab);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void ToolbarHidesAndShowsTheStandardBarWithItsCheckMark()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				CommandManager commands = mainForm.CommandManager;
				// The third menu is View, and its sixth item is the tool bar toggle, checked while
				// the bar shows.
				ToolStripMenuItem item = (ToolStripMenuItem)((ToolStripMenuItem)commands.MenuBar.Items[2]).DropDownItems[5];
				Assert.True(item.Checked);
				// Each execution toggles the bar's visibility and the check mark together.
				commands.ViewToolBar.Command.Execute();
				Assert.False(commands.StandardBar.Visible);
				Assert.False(item.Checked);
				commands.ViewToolBar.Command.Execute();
				Assert.True(commands.StandardBar.Visible);
				Assert.True(item.Checked);
				mainForm.Dispose();
			});
		}

		[Fact]
		public void InfoWindowShowsAndEditsTheInfoTable()
		{
			Ui.Run(delegate
			{
				MainForm mainForm = Ui.Start(Folders.NewAppRoot());
				DataGrid grid = Ui.Find<DataGrid>(mainForm.WindowManager.ProjectInfoExplorer, "_dataGrid");
				// Before any project exists, the grid is bound to nothing.
				Assert.Null(grid.DataSource);
				// Without its table the grid takes no focus, so leaving it does not throw under Mono.
				mainForm.CommandManager.ViewProjectInfoExplorer.Command.Execute();
				grid.Focus();
				LeaveForTheTree(mainForm);
				// A new project binds its info table to the grid.
				Ui.NewProject(mainForm, "信息");
				DataTable info = mainForm.TheProject.ProjectFile.Tables[ProjectInfoTable.TABLE_NAME];
				Assert.Same(info, grid.DataSource);
				Assert.Equal("工程名称", grid[0, 0]);
				// A null save command stands for nothing to save.
				Assert.Null(mainForm.CommandManager.FileSave.Command);

				mainForm.CommandManager.ViewProjectInfoExplorer.Command.Execute();
				grid.Focus();
				// Moving the current cell to another column commits the typed value to the bound
				// table.
				grid.CurrentCell = new DataGridCell(0, 1);
				grid[0, 1] = "城南小学";
				grid.CurrentCell = new DataGridCell(1, 1);
				Assert.Equal("城南小学", info.Rows[0][ProjectInfoTable.VALUE_FIELD]);
				// The edit marks the project as changed and gives FileSave a command.
				Assert.True(mainForm.TheProject.IsChanged);
				Assert.IsType<FileSaveCommand>(mainForm.CommandManager.FileSave.Command);

				mainForm.CommandManager.FileSave.Command.Execute();
				// Saving clears the command again.
				Assert.Null(mainForm.CommandManager.FileSave.Command);
				mainForm.CommandManager.FileClose.Command.Execute();
				// Closing the project unbinds the grid, and the tree is focused again with no
				// table bound.
				Assert.Null(grid.DataSource);
				LeaveForTheTree(mainForm);
				mainForm.Dispose();
			});
		}
	}
}
