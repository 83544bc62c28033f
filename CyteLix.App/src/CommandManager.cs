/*
 * Builds the main form's menu bar and two toolbars. The constructor first loads a strip of 16x16
 * icons. It then creates every Commander, attaches command objects to some of them, and finally
 * groups them into three CommandBar objects. The same Commander objects go into more than one bar,
 * so the menu and a toolbar hold one object for the same action. Getters hand out the commanders
 * and bars, and Refresh repaints all three bars.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CyvaNo.Command;
using CyvaNo.Command.Common;
namespace CyteLix.App
{
	/// <summary>
	/// CommandManager (命令管理器)
	/// </summary>
	public class CommandManager
	{
		/// <summary>
		/// 菜单栏
		/// </summary>
		private Commander _file;

		private Commander _fileNew;
		private Commander _fileOpen;
		private Commander _fileClose;
		private Commander _fileSave;
		private Commander _fileSaveAs;
		private Commander _fileSaveAsTemplate;
		private Commander _fileRecentProjects;
		private Commander _fileExit;

		private Commander _edit;
		private Commander _editCut;
		private Commander _editCopy;
		private Commander _editPaste;
		private Commander _editDelete;
		private Commander _editRename;
		private Commander _editMoveSelectionUp;
		private Commander _editMoveSelectionDown;
		private Commander _editFind;

		private Commander _view;
		private Commander _viewOpen;
		private Commander _viewProjectDocExplorer;
		private Commander _viewProjectInfoExplorer;
		private Commander _viewToolBar;

		private Commander _project;
		private Commander _projectAddNewFile;
		private Commander _projectAddExistingFile;
		private Commander _projectAddNewFolder;

		private Commander _build;
		private Commander _buildSetTexts;
		private Commander _buildGetTexts;
		private Commander _buildClearMarks;

		private Commander _help;
		private Commander _helpHelp;
		private Commander _helpTechSupport;
		private Commander _helpRegister;
		private Commander _helpAbout;

		/// <summary>
		/// 工具栏
		/// </summary>
		private CommandBar _menuBar;
		private CommandBar _standardBar;
		private CommandBar _docOperateBar;

		/// <summary>
		/// Kept so the command objects created in AssignDefaultCommands can be given the form they
		/// act on.
		/// </summary>
		private MainForm _mainForm;
		/// <summary>
		/// The integer passed to each Commander constructor is an index into this strip, so the
		/// strip must be loaded before BuildCommanders runs.
		/// </summary>
		private ImageList _images;

		public CommandManager(MainForm mainForm)
		{
			_mainForm = mainForm;
			// Type.GetType with a namespace-qualified name and no assembly name searches only the
			// calling assembly and mscorlib; if the name stops matching the class, it returns
			// null.
			_images = ResourceHelper.LoadBitmapStrip(Type.GetType("CyteLix.App.CommandManager"),
				"CyteLix.App.Resx.CommanderImages.bmp",
				new Size(16, 16),
				new Point(0, 0));
          
			// Order matters: AssignDefaultCommands and the Build*Bar methods read the fields set
			// by BuildCommanders, and would throw NullReferenceException on unset fields if run
			// earlier.
			BuildCommanders();
			AssignDefaultCommands();

			BuildMenuBar();
			BuildStandardBar();
			BuildDocOperateBar();
		}

		//构造所有的命令
		private void BuildCommanders()
		{
			//菜单
			_file = new Commander("文件(&F)");

			// Index 0 picks the first 16x16 cell of the strip; indices 0 to 18 are used below, so
			// the bitmap needs at least 19 cells.
			_fileNew = new Commander("新建(&N)...", _images, 0, Shortcut.CtrlN);
			_fileNew.Description = "新建标书项目";

			_fileOpen = new Commander("打开(&O)...", _images, 1, Shortcut.CtrlO);
			_fileOpen.Description = "打开标书项目";

			// Commanders built from text alone get no image index and no shortcut.
			_fileClose = new Commander("关闭(&C)");
			_fileSave = new Commander("保存(&S)", _images, 2, Shortcut.CtrlS);
			_fileSaveAs = new Commander("另存为(&A)...");
			_fileSaveAsTemplate = new Commander("另存为模板(&T)");
			_fileRecentProjects = new Commander("最近的项目(&J)");			
			_fileExit = new Commander("退出(&X)");

			_edit = new Commander("编辑(&E)");
			_editCut = new Commander("剪切(&T)", _images, 6, Shortcut.CtrlX);
			_editCopy = new Commander("复制(&C)", _images, 7, Shortcut.CtrlC);
			_editPaste = new Commander("粘贴(&P)", _images, 8, Shortcut.CtrlV);
			_editDelete = new Commander("删除(&D)", _images, 9, Shortcut.Del);
			// Rename, Find, ClearMarks and Register pass -1 where the others pass a strip index.
			_editRename = new Commander("重命名(&M)", _images, -1, Shortcut.None);
			_editMoveSelectionUp = new Commander("上移(&U)", _images, 17, Shortcut.None);
			_editMoveSelectionDown = new Commander("下移(&D)", _images, 18, Shortcut.None);
			_editFind = new Commander("查找和替换...(&F)", _images, -1, Shortcut.None);

			_view = new Commander("视图(&V)");
			_viewOpen = new Commander("打开文档(&O)", _images, 10, Shortcut.F7);
			_viewProjectDocExplorer = new Commander("项目文档管理器(&D)", _images, 14, Shortcut.None);
			_viewProjectInfoExplorer = new Commander("项目信息窗口(&I)", _images, 15, Shortcut.None);
			_viewToolBar = new Commander("工具栏(&T)");

			_project = new Commander("项目(&P)");
			_projectAddNewFile = new Commander("添加新文件(&N)", _images, 3, Shortcut.None);
			_projectAddExistingFile = new Commander("添加现有文件(&E)", _images, 4, Shortcut.None);
			_projectAddNewFolder = new Commander("新建文件夹(&F)", _images, 5, Shortcut.None);

			_build = new Commander("生成(&B)");
			_buildSetTexts = new Commander("写入信息(&S)", _images, 11, Shortcut.None);
			_buildGetTexts = new Commander("检索信息(&G)", _images, 16, Shortcut.None);
			_buildClearMarks = new Commander("清除信息标签(&C)", _images, -1, Shortcut.None);

			_help = new Commander("帮助(&H)");
			_helpHelp = new Commander("系统帮助(&H)", _images, 12, Shortcut.F1);
			_helpTechSupport = new Commander("技术支持(&T)", _images, 13, Shortcut.None);
			_helpRegister = new Commander("免费激活产品(&R)...", _images, -1, Shortcut.None);
			// The top-level menu commanders such as _file, _edit and _help take text only; their
			// items are attached later in BuildMenuBar.
			_helpAbout = new Commander("关于 远峰标书制作系统 (&A)");
		}

		/// <summary>
		/// 给相应的命令设置默认的执行操作
		/// </summary>
		private void AssignDefaultCommands()
		{
			// Only the commanders listed here get a Command; Save, Cut, Delete, the Project and
			// Build items and others get none in this class, and callers can set one through the
			// getters.
			_fileNew.Command = new FileNewCommand(_mainForm);
			_fileOpen.Command = new FileOpenCommand(_mainForm);
			_fileRecentProjects.Command = new FileRecentProjectsCommand();
			_fileExit.Command = new FileExitCommand(_mainForm);

			_viewToolBar.Command = new ViewToolBarCommand(_mainForm);
			// The toolbar item starts in the checked state.
			_viewToolBar.Checked = true;
			_viewProjectDocExplorer.Command = new ViewProjectDocExplorerCommand(_mainForm);
			_viewProjectInfoExplorer.Command = new ViewProjectInfoExplorerCommand(_mainForm);

			_helpHelp.Command = new HelpHelpCommand();
			_helpTechSupport.Command = new HelpTechSupportCommand();
			_helpAbout.Command = new HelpAboutCommand(_mainForm);
		}

		private void BuildMenuBar()
		{
			// Each Build*Bar method asks AppConfiguration for the factory, so all three bars come
			// from whichever factory is configured at construction time.
			GUIFactory factory = AppConfiguration.GUIFactory;

			_menuBar = factory.CreateCommandBar();

			// A top-level item is marked Enabled before its sub-items are added.
			_file.Enabled = true;
			// Each "-" entry is a new Commander, so no single separator object appears twice in a
			// list.
			_file.Commanders.AddRange(new Commander[]{
				_fileNew,
				_fileOpen,
				_fileClose,
				new Commander("-"),
				_fileSave,
				_fileSaveAs,
				_fileSaveAsTemplate,
				new Commander("-"),
				_fileExit});

			_edit.Enabled = true;
			_edit.Commanders.AddRange(new Commander[]{
				_editDelete,
				_editRename,
				new Commander("-"),
				_editFind});

			_view.Enabled = true;
			_view.Commanders.AddRange(new Commander[]{
				_viewOpen,
				new Commander("-"),
				_viewProjectDocExplorer,
				_viewProjectInfoExplorer,
				new Commander("-"),
				_viewToolBar});

			_project.Enabled = true;
			_project.Commanders.AddRange(new Commander[]{
				_projectAddNewFile,
				_projectAddExistingFile,
				new Commander("-"),
				_projectAddNewFolder});

			_build.Enabled = true;
			_build.Commanders.AddRange(new Commander[]{
				_buildSetTexts,
				_buildGetTexts,
				new Commander("-"),
				_buildClearMarks});

			_help.Enabled = true;
			_help.Commanders.AddRange(new Commander[]{
				_helpHelp,
				new Commander("-"),
				_helpTechSupport,
				_helpRegister,
				new Commander("-"),
				_helpAbout});

			// The array order is the left-to-right order of the top-level menus.
			_menuBar.Commanders.AddRange(new Commander[]{
				_file,
				_edit,
				_view,
				_project,
				_build,
				_help});

			// The bars are created and docked here but never added to a form in this class; the
			// form gets them through the MenuBar, StandardBar and DocOperateBar getters.
			_menuBar.Dock = DockStyle.Top;
		}

		private void BuildStandardBar()
		{
			GUIFactory factory = AppConfiguration.GUIFactory;

			_standardBar = factory.CreateCommandBar();

			// These are the same objects placed in the File, Project, Build and Help menus, so a
			// property set on _fileSave, for example, is set on the one object that both bars
			// hold.
			_standardBar.Commanders.AddRange(new Commander[]{
				_fileNew,
				_fileOpen,
				_fileSave,
				new Commander("-"),
				_projectAddNewFile,
				_projectAddExistingFile,
				_projectAddNewFolder,
				new Commander("-"),
				_buildGetTexts,
				_buildSetTexts,
				new Commander("-"),
				_helpHelp});
			// Both toolbars use the text look and do not wrap.
			_standardBar.CommanderLook = CommanderLook.Text;
			_standardBar.Wrappable = false;
			_standardBar.BarStyle = CommandBarStyle.Transparent;
			_standardBar.Dock = DockStyle.Top;
			_standardBar.ShowToolTips = true;
		}

		private void BuildDocOperateBar()
		{
            GUIFactory factory = AppConfiguration.GUIFactory;

			_docOperateBar = factory.CreateCommandBar();

			// _viewOpen is shared with the View menu, while the two move commanders appear only in
			// this bar.
			_docOperateBar.Commanders.AddRange(new Commander[]{
				_viewOpen,
	            new Commander("-"),
				_editMoveSelectionUp,
				_editMoveSelectionDown});
			_docOperateBar.CommanderLook = CommanderLook.Text;
			_docOperateBar.Wrappable = false;
			// Binary style and the hidden gripper set this bar apart from the standard bar, which
			// uses the Transparent style.
			_docOperateBar.BarStyle = CommandBarStyle.Binary;
			_docOperateBar.Dock = DockStyle.Top;
			_docOperateBar.ShowToolTips = true;
			_docOperateBar.ShowGripper = false;
		}

		/// <summary>
		/// Invalidate only marks each bar for repainting; it relies on the constructor having
		/// created all three bars.
		/// </summary>
		public void Refresh()
		{
			_menuBar.Invalidate();
			_standardBar.Invalidate();
            _docOperateBar.Invalidate();
		}

		/// <summary>
		/// Each getter returns the stored instance, not a copy, so callers change the same object
		/// the bars display.
		/// </summary>
		public Commander FileNew
		{
			get
			{
				return _fileNew;
			}
		}

		public Commander FileOpen
		{
			get
			{
				return _fileOpen;
			}
		}

		public Commander FileClose
		{
			get
			{
				return _fileClose;
			}
		}

		public Commander FileSave
		{
			get
			{
				return _fileSave;
			}
		}

		public Commander FileSaveAs
		{
			get
			{
				return _fileSaveAs;
			}
		}

		public Commander FileSaveAsTemplate
		{
			get
			{
				return _fileSaveAsTemplate;
			}
		}

		public Commander FileRecentProjects
		{
			get
			{
				return _fileRecentProjects;
			}
		}

		public Commander FileExit
		{
			get
			{
				return _fileExit;
			}
		}


		public Commander EditCut
		{
			get
			{
				return _editCut;
			}
		}

		public Commander EditCopy
		{
			get
			{
				return _editCopy;
			}
		}

		public Commander EditPaste
		{
			get
			{
				return _editPaste;
			}
		}

		public Commander EditDelete
		{
			get
			{
				return _editDelete;
			}
		}

		public Commander EditRename
		{
			get
			{
				return _editRename;
			}
		}

		public Commander EditFind
		{
			get
			{
				return _editFind;
			}
		}

		public Commander EditMoveSelectionUp
		{
			get
			{
				return _editMoveSelectionUp;
			}
		}

		public Commander EditMoveSelectionDown
		{
			get
			{
				return _editMoveSelectionDown;
			}
		}

		public Commander ViewOpen
		{
			get
			{
				return _viewOpen;
			}
		}

		public Commander ViewProjectDocExplorer
		{
			get
			{
				return _viewProjectDocExplorer;
			}
		}

		public Commander ViewProjectInfoExplorer
		{
			get
			{
				return _viewProjectInfoExplorer;
			}
		}

		public Commander ViewToolBar
		{
			get
			{
				return _viewToolBar;
			}
		}

		public Commander ProjectAddNewFile
		{
			get
			{
				return _projectAddNewFile;
			}
		}

		public Commander ProjectAddExistingFile
		{
			get
			{
				return _projectAddExistingFile;
			}
		}

		public Commander ProjectAddNewFolder
		{
			get
			{
				return _projectAddNewFolder;
			}
		}

		public Commander BuildSetTexts
		{
			get
			{
				return _buildSetTexts;
			}
		}

		public Commander BuildGetTexts
		{
			get
			{
				return _buildGetTexts;
			}
		}

		public Commander BuildClearMarks
		{
			get
			{
				return _buildClearMarks;
			}
		}

		public Commander HelpHelp
		{
			get
			{
				return _helpHelp;
			}
		}

		public Commander HelpRegister
		{
			get
			{
				return _helpRegister;
			}
		}

		public Commander HelpTechSupport
		{
			get
			{
				return _helpTechSupport;
			}
		}

		public Commander HelpAbout
		{
			get
			{
				return _helpAbout;
			}
		}

		/// <summary>
		/// Returns the bar that BuildMenuBar created; the constructor sets it, so it is not null
		/// after construction.
		/// </summary>
		public CommandBar MenuBar
		{
			get
			{
				return _menuBar;
			}
		}

		public CommandBar StandardBar
		{
			get
			{
				return _standardBar;
			}
		}

		public CommandBar DocOperateBar
		{
			get
			{
				return _docOperateBar;
			}
		}
	}
}
