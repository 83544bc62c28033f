/*
 * Shows the open project's documents and folders as a tree built from the project's "投标文件表" table,
 * where each row hangs under the node whose Tag equals its "父序号" and siblings are placed by "排序号".
 * BuildTreeView creates or renames the root, and AddDocumentNodes then walks the table recursively
 * to add new nodes, rename modified ones and drop nodes whose rows are gone, so existing nodes are
 * kept across rebuilds. Observer notifications through Update and explicit RefreshTreeView calls
 * both rerun that build. Selecting a node rebinds the shared CommandManager commanders to that
 * node's key, and the right-click menu and toolbar then run whatever was bound last.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using CyteLix.Objects;
using CyteLix.Services;

using CyvaNo.Command;
using CyvaNo.Command.Common;
using CyvaNo.Security;
using CyvaNo.SystemTracer;

namespace CyteLix.App
{
	/// <summary>
	/// 过程文件结构浏览器
	/// </summary>
	public class ProjectDocExplorer : System.Windows.Forms.UserControl, IObserver
	{
		/// <summary>
		/// 根节点的ID号
		/// </summary>
		private const int ROOT_NODE_ID = -1;

		/// <summary>
		/// 程序主框架
		/// </summary>
		private MainForm _mainForm;

		/// <summary>
		/// 图像
		/// </summary>
		private ImageList _images;

		/// <summary>
		/// 必须的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Panel panelTreeContainer;

		/// <summary>
		/// 缺省构造函数，必须以其中一个构造函数建立本控件
		/// </summary>
		public ProjectDocExplorer(MainForm mainForm)
		{
			// InitializeComponent must run first, because InternalConstruct sets
			// treeView.ImageList and fills treeView, which stays null until the designer code
			// creates it.
			InitializeComponent();

			InternalConstruct(mainForm);
		}

		/// <summary>
		/// 建立控件
		/// </summary>
		private void InternalConstruct(MainForm mainForm)
		{
			_mainForm = mainForm;

			// Loads the node icons from an embedded bitmap with a 16x16 image size; the indices
			// used below (4 for the root, 1 and 6 for folders, and the "图标号" column for rows)
			// refer to this list.
			this._images = ResourceHelper.LoadBitmapStrip(
				System.Type.GetType("CyteLix.App.ProjectDocExplorer"),
				"CyteLix.App.Resx.ExplorerImages.bmp",
				new Size(16, 16),
				new Point(0, 0));
			this.treeView.ImageList = this._images;

			BuildTreeView();
			this.Controls.Add(_mainForm.CommandManager.DocOperateBar);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// 创建树
		/// </summary>
		private void BuildTreeView()
		{
			//在指定项目已经打开的情况下
			if(_mainForm.TheProject != null)
			{
				PropertyTreeNode rootNode = null;
				string strShortName = _mainForm.TheProject.ProjectFileName;
				// Drops the extension for the root caption: "Bid.prj" becomes "Bid", and "a.b.prj"
				// becomes "a.b" because only the last dot is cut.
				strShortName = strShortName.Substring(0, strShortName.LastIndexOf("."));

				// The root is created only on the first build, so later rebuilds keep the whole
				// tree and only refresh its text; its Tag is the project file GUID, which
				// top-level rows must carry in "父序号".
				if(this.treeView.Nodes.Count == 0)
				{
					// 创建根节点，如果此节点存在，则不被重建
					rootNode = new PropertyTreeNode(strShortName, 4, 4);
					rootNode.Tag = _mainForm.TheProject.ProjectFile.FileGuid;
					this.treeView.Nodes.Add(rootNode);
				}
				else
				{
					rootNode = (PropertyTreeNode)this.treeView.Nodes[0];
					rootNode.Text = strShortName;
				}

				// 创建子节点
				this.AddDocumentNodes(rootNode, _mainForm.TheProject);
			}
			else
			{
				// 如果项目已经关闭了，清空文件结构树
				this.treeView.Nodes.Clear();
			}
		}

		/// <summary>
		/// 调入工程的节点，树构造
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="project"></param>
		private void AddDocumentNodes(PropertyTreeNode parent, Project project)
		{
			if(parent == null || project == null)
				return;

			// Every row is one document or folder; its "序号" becomes the node Tag, and child
			// lookups compare against it as a string.
			DataTable dbTable = project.ProjectFile.Tables["投标文件表"];
			ProjectManager projectManager = new ProjectManager();

			foreach(DataRow aRow in dbTable.Rows)
			{
				// 在子节点树中寻找相应的节点
				bool bFoundChildNode = false;
				foreach(PropertyTreeNode childNode in parent.Nodes)
				{
					// Tags are compared through ToString because the root holds a GUID string
					// while other nodes hold the raw "序号" cell value.
					if(aRow["序号"].ToString() == childNode.Tag.ToString())
					{
						// 目的文件已经在指定的位置了，可能已经被修改了
						bFoundChildNode = true;
						// 在名字变了的时候，修改文件名
						if(aRow.RowState == System.Data.DataRowState.Modified)
						{
							// A rename happens only for rows in the Modified state; AcceptChanges
							// then marks the row Unchanged in the project's table, so later
							// rebuilds do not rename it again.
							childNode.Text = projectManager.GetFileName(project, childNode.Tag.ToString());
							aRow.AcceptChanges();
						}

						//递归修改子节点
						AddDocumentNodes(childNode, project);
						break;
					}
				}

				// Since the outer loop scans the whole table at every level, a row that is not yet
				// under this parent is added only when its "父序号" matches this parent; other rows
				// are handled when the recursion reaches their own parent.
				if(!bFoundChildNode && aRow["父序号"].ToString() == parent.Tag.ToString())
				{
					// 添加相应的节点
					PropertyTreeNode propertyNode = new PropertyTreeNode(projectManager.GetFileName(project, aRow["序号"].ToString()));
					propertyNode.Tag = aRow["序号"];
					propertyNode.ImageIndex = (int)aRow["图标号"];
					propertyNode.SelectedImageIndex = (int)aRow["图标号"];

					// 找到它的位置
					int nIndex = 0;
					// The insert position is the count of siblings with a smaller "排序号". For
					// example, with siblings ordered 1, 3 and 5, a new row ordered 4 gets index 2
					// and lands between 3 and 5. A sibling with an equal order stays after the new
					// node, and a sibling without a matching row is not counted.
					int nOrder = (int)aRow["排序号"];
					foreach(TreeNode childNode in parent.Nodes)
					{
						// Single quotes are doubled so that a "序号" containing ' still forms a
						// valid DataTable.Select filter.
						DataRow[] rows = dbTable.Select("序号='" + childNode.Tag.ToString().Replace("'", "''") + "'");
						if(rows.Length > 0 && (int)rows[0]["排序号"] < nOrder)
							nIndex++;
					}
					// The node is inserted before it is selected, because propertyNode.TreeView is
					// null until the node is in a tree; selecting it raises AfterSelect, which
					// rebinds the commands to it.
					parent.Nodes.Insert(nIndex, propertyNode);

					// 被新建的节点处于选中状态
					propertyNode.TreeView.SelectedNode = propertyNode;

					//递归构造子节点
					AddDocumentNodes(propertyNode, project);
				}
			}

			// 导致多余显示的节点的消失，可能已经被删除了
			{
				// Enumerates a clone of the subtree so that removals from parent.Nodes do not
				// change the collection being looped over; the matching is done by Tag string
				// because the clone holds different node objects.
				PropertyTreeNode nodeClone = (PropertyTreeNode)parent.Clone();

				foreach(TreeNode childNode in nodeClone.Nodes)
				{
					bool bNeedDelete = true;
					foreach(DataRow aRow in dbTable.Rows)
					{
						// Checks against every row in the table, not only this parent's rows, so a
						// node whose row now names a different parent is not removed here.
						if(childNode.Tag.ToString() == aRow["序号"].ToString())
						{
							bNeedDelete = false;
							break;
						}
					}
					if(bNeedDelete)
					{
						// 找到它的位置
						for(int k = 0; k < parent.Nodes.Count; k++)
						{
							if(parent.Nodes[k].Tag.ToString() == childNode.Tag.ToString())
							{
								parent.Nodes.RemoveAt(k);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 工具栏按钮和菜单
		/// </summary>
		/// <param name="node"> 指定的节点</param>
		private CommandMenu BuildOperationMenu(TreeNode node)
		{
			GUIFactory aFactory = AppConfiguration.GUIFactory;

			// 建立菜单，注意这个是局部菜单，不是永久菜单
			CommandMenu aOperationMenu = aFactory.CreateCommandMenu();
			aOperationMenu.ShowShortcut = false;

			// 设置存放，利用树的节点的结构信息
			CommandManager commandManager = _mainForm.CommandManager;
			ProjectManager projectManager = new ProjectManager();

			// 增加
			if(projectManager.IsValidFolder(_mainForm.TheProject, node.Tag.ToString()))
			{
				Commander commanderAdd = new Commander("添加(&D)");
				commanderAdd.Enabled = true;
				commanderAdd.Commanders.AddRange(new Commander[]{
																	 commandManager.ProjectAddNewFile,
																	 commandManager.ProjectAddExistingFile,
																	 new Commander("-"),
																	 commandManager.ProjectAddNewFolder});

				// 菜单
				aOperationMenu.Commanders.AddRange(new Commander[]{
																	  commanderAdd,
																	  new Commander("-"),
																	  commandManager.BuildSetTexts,
																	  commandManager.BuildGetTexts,
																	  commandManager.BuildClearMarks,
																	  new Commander("-"),
																	  commandManager.EditDelete,
																	  commandManager.EditRename,
																	  new Commander("-"),
																	  commandManager.EditFind
																  });
			}
			else
			{
				// 菜单
				aOperationMenu.Commanders.AddRange(new Commander[]{
																	  commandManager.ViewOpen,
																	  new Commander("-"),
																	  commandManager.BuildSetTexts,
																	  commandManager.BuildGetTexts,
																	  commandManager.BuildClearMarks,
																	  new Commander("-"),
																	  commandManager.EditDelete,
																	  commandManager.EditRename,
																	  new Commander("-"),
																	  commandManager.EditFind
																  });
			}

			return aOperationMenu;
		}

		/// <summary>
		/// 将选中的节点上移
		/// </summary>
		public void MoveSelectionUp()
		{
			TreeNode theNode = this.treeView.SelectedNode;
			if(theNode == null)
			{
				return;
			}
			// Only the tree order changes and nothing here writes "排序号"; later rebuilds keep
			// existing nodes in place because positions are worked out only on insert. Root nodes
			// have no parent and never move.
			int nIndex = theNode.Index;
			TreeNode parentNode = theNode.Parent;

			if(parentNode != null && nIndex > 0)
			{
				parentNode.Nodes.Remove(theNode);
				parentNode.Nodes.Insert(nIndex - 1, theNode);

				// 节点保持选中状态
				theNode.TreeView.SelectedNode = theNode;
			}
		}

		/// <summary>
		/// 将选中的节点下移
		/// </summary>
		public void MoveSelectionDown()
		{
			TreeNode theNode = this.treeView.SelectedNode;
			if(theNode == null)
			{
				return;
			}
			int nIndex = theNode.Index;
			TreeNode parentNode = theNode.Parent;

			// With three siblings and the node at index 1, removing it leaves two nodes, so
			// inserting at index 2 puts it last; a node at the last index is left where it is.
			if(parentNode != null && nIndex < parentNode.Nodes.Count - 1)
			{
				parentNode.Nodes.Remove(theNode);
				parentNode.Nodes.Insert(nIndex + 1, theNode);

				// 节点保持选中状态
				theNode.TreeView.SelectedNode = theNode;
			}
		}

		/// <summary>
		/// 刷新此控件
		/// </summary>
		public void RefreshTreeView()
		{
			BuildTreeView();
		}

		//==================================以下是观察者模式的实现=================================
		public void Update(ISubject theChangedSubject)
		{
			// 产生一些UI方面的内容，如树引动与菜单项
			BuildTreeView();

			// 一些新产生的Document需要保存，于是freshe save_file 按钮
			if(_mainForm.TheProject.IsChanged)
			{
				// A new FileSaveCommand is bound when the project has unsaved changes, and the
				// standard toolbar is invalidated so it repaints with that binding.
				CommandManager commandManager = _mainForm.CommandManager;

				commandManager.FileSave.Command = new FileSaveCommand(_mainForm);
				commandManager.StandardBar.Invalidate();
			}
		}
		//==================================观察者模式的实现完毕====================================

		/// <summary>
		/// 清除任何正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView = new System.Windows.Forms.TreeView();
			this.panelTreeContainer = new System.Windows.Forms.Panel();
			this.panelTreeContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.HideSelection = false;
			this.treeView.ImageIndex = -1;
			this.treeView.Location = new System.Drawing.Point(1, 1);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = -1;
			this.treeView.Size = new System.Drawing.Size(286, 254);
			this.treeView.TabIndex = 0;
			this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
			this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
			this.treeView.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// panelTreeContainer
			// 
			this.panelTreeContainer.Controls.Add(this.treeView);
			this.panelTreeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTreeContainer.DockPadding.All = 1;
			this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
			this.panelTreeContainer.Name = "panelTreeContainer";
			this.panelTreeContainer.Size = new System.Drawing.Size(288, 256);
			this.panelTreeContainer.TabIndex = 1;
			this.panelTreeContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTreeContainer_Paint);
			// 
			// ProjectDocExplorer
			// 
			this.Controls.Add(this.panelTreeContainer);
			this.Name = "ProjectDocExplorer";
			this.Size = new System.Drawing.Size(288, 256);
			this.panelTreeContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region 对实际控件事件的捕捉
		private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Selecting on any button press makes a right-click target the clicked node. Clearing
			// the selection first forces AfterSelect to run again, so the commands are rebound
			// even when the node was already selected.
			TreeNode node = treeView.GetNodeAt(e.X, e.Y);
			if(node != null)
			{
				treeView.SelectedNode = null;
				treeView.SelectedNode = node;
			}
		}

		private void treeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			treeView.Capture = true;

			if(e.Button == MouseButtons.Right && treeView.SelectedNode != null)
			{
				// The menu is rebuilt on each right-click; the click point is converted from tree
				// client coordinates to screen coordinates for the popup.
				CommandMenu operMenu = BuildOperationMenu(treeView.SelectedNode);
				operMenu.TrackPopupMenu(treeView.PointToScreen(new Point(e.X, e.Y)));
			}

			treeView.Capture = false;
		}

		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			CommandManager commandManager = _mainForm.CommandManager;

			// 根据选中的节点的情况，配置菜单工具条
			ProjectManager projectManager = new ProjectManager();
			// Every command that does not apply to the selected kind of node is set to null, so
			// stale bindings from an earlier selection cannot run. The root is a valid folder, but
			// its Tag equals the project GUID, so it gets no delete command.
			if(projectManager.IsValidFolder(_mainForm.TheProject, e.Node.Tag.ToString()))
			{
				// 整理目录只要有效目录都可以，如果是"根节点",则不提供删除功能
				if(_mainForm.TheProject.ProjectFile.FileGuid != e.Node.Tag.ToString())
				{
					commandManager.EditDelete.Command = new ProjectDeleteFolderCommand(_mainForm, e.Node.Tag.ToString());
				}
				else
				{
					commandManager.EditDelete.Command = null;
				}

				commandManager.EditRename.Command = new ProjectRenameCommand(_mainForm, e.Node.Tag.ToString());

				// 当前文件不能打开
				commandManager.ViewOpen.Command = null;

				commandManager.ProjectAddNewFile.Command = new ProjectAddNewFileCommand(_mainForm, e.Node.Tag.ToString());
				commandManager.ProjectAddExistingFile.Command = new ProjectAddExistingFileCommand(_mainForm, e.Node.Tag.ToString());
				commandManager.ProjectAddNewFolder.Command = new ProjectAddNewFolderCommand(_mainForm, e.Node.Tag.ToString());
			}
			else
			{
				// 整理文件
				commandManager.EditDelete.Command = new ProjectDeleteFileCommand(_mainForm, e.Node.Tag.ToString());
				commandManager.EditRename.Command = new ProjectRenameCommand(_mainForm, e.Node.Tag.ToString());

				// 当前文件可以打开
				commandManager.ViewOpen.Command = new ViewOpenCommand(_mainForm, e.Node.Tag.ToString());

				commandManager.ProjectAddNewFile.Command = null;
				commandManager.ProjectAddExistingFile.Command = null;
				commandManager.ProjectAddNewFolder.Command = null;
			}

			// 上移，下移
			commandManager.EditMoveSelectionUp.Command = new EditMoveSelectionUpCommand(_mainForm, e.Node.Tag.ToString());
			commandManager.EditMoveSelectionDown.Command = new EditMoveSelectionDownCommand(_mainForm, e.Node.Tag.ToString());

			commandManager.BuildGetTexts.Command = new BuildGetTextsCommand(_mainForm, e.Node.Tag.ToString());
			commandManager.BuildSetTexts.Command = new BuildSetTextsCommand(_mainForm, e.Node.Tag.ToString());
			commandManager.BuildClearMarks.Command = new BuildClearMarksCommand(_mainForm, e.Node.Tag.ToString());
			commandManager.EditFind.Command = new EditFindCommand(_mainForm, e.Node.Tag.ToString());

			// Refreshes the command UI so that menus and toolbars reflect the new bindings and
			// null commands.
			commandManager.Refresh();
		}

		private void treeView_DoubleClick(object sender, System.EventArgs e)
		{
			TreeNode selectedNode = this.treeView.SelectedNode;
			if(selectedNode != null)
			{
				ProjectManager projectManager = new ProjectManager();
				// Only files open on a double-click; a double-click on a folder does nothing here.
				if(!projectManager.IsValidFolder(_mainForm.TheProject, selectedNode.Tag.ToString()))
				{
					// 打开文件
					Command theCommand = new ViewOpenCommand(_mainForm, selectedNode.Tag.ToString());
					theCommand.Execute();
				}
			}
		}

		private void treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ProjectManager projectManager = new ProjectManager();
			// Expanded folders switch to image 6, and the collapse handler switches them back to
			// 1; the root is skipped, so it keeps image 4.
			if(projectManager.IsValidFolder(_mainForm.TheProject, e.Node.Tag.ToString()) && _mainForm.TheProject.ProjectFile.FileGuid != e.Node.Tag.ToString())
			{
				e.Node.ImageIndex = 6;
				e.Node.SelectedImageIndex = 6;
			}
		}

		private void treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ProjectManager projectManager = new ProjectManager();
			if(projectManager.IsValidFolder(_mainForm.TheProject, e.Node.Tag.ToString()) && _mainForm.TheProject.ProjectFile.FileGuid != e.Node.Tag.ToString())
			{
				e.Node.ImageIndex = 1;
				e.Node.SelectedImageIndex = 1;
			}
		}

		// 绘制边框
		private void panelTreeContainer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle rc = panelTreeContainer.ClientRectangle;

			// The designer gives the panel 1-pixel dock padding around the tree, and this draws a
			// solid gray border in that space.
			ControlPaint.DrawBorder(g, rc, Color.Gray, ButtonBorderStyle.Solid);
		}
		#endregion
	}
}
