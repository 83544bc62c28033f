/*
 * Lays out the main form. An explorer form with two tabs, project documents and project info, goes
 * into the main form's left container, and a workspace control fills its main container. The
 * constructor loads an image strip and builds both areas, after which the three controls are
 * exposed read-only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CyvaNo.Command.Common;
using CyvaNo.CommonCtrl.Controls;

namespace CyteLix.App
{
    /// <summary>
    /// 窗体布局管理
    /// </summary>
    public class WindowManager
    {
        private ProjectDocExplorer _projectDocExplorer;
        private ProjectInfoExplorer _projectInfoExplorer;
        private WorkspaceControl _workspace;

        private MainForm _mainForm;
        private ImageList _images;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mainForm">主窗口对象</param>
        public WindowManager(MainForm mainForm)
        {
            _mainForm = mainForm;
            // Builds the image list from the embedded bitmap resource named here, using 16 by 16
            // images.
            _images = ResourceHelper.LoadBitmapStrip(Type.GetType("CyteLix.App.WindowManager"),
                                                         "CyteLix.App.Resx.ExplorerImages.bmp",
                                                         new Size(16, 16), new Point(0, 0));
            // Explorers are built before the workspace. Both rely on _mainForm being set above,
            // because each control receives it and is added to its containers.
            BuildExplorerControls();
            BuildWorkspaceControls();
        }

        /// <summary>
        /// 只读，项目文档浏览器
        /// </summary>
        public ProjectDocExplorer ProjectDocExplorer
        {
            get { return _projectDocExplorer; }
        }

        /// <summary>
        /// 只读，项目信息浏览器
        /// </summary>
        public ProjectInfoExplorer ProjectInfoExplorer
        {
            get { return _projectInfoExplorer; }
        }

        /// <summary>
        /// 只读，工作区
        /// </summary>
        public WorkspaceControl Workspace
        {
            get { return _workspace; }
        }

        /// <summary>
        /// 构造视图窗体
        /// </summary>
        private void BuildExplorerControls()
        {
            _projectDocExplorer = new ProjectDocExplorer(_mainForm);
            _projectInfoExplorer = new ProjectInfoExplorer(_mainForm);

            _projectDocExplorer.Dock = DockStyle.Fill;
            _projectInfoExplorer.Dock = DockStyle.Fill;

            ExplorerForm explorer = new ExplorerForm(_mainForm);
            explorer.Dock = DockStyle.Fill;
            explorer.TopMost = false;
            // Setting TopLevel to false lets the form be added as a child control of the left
            // container. Dock Fill then makes it fill that container.
            explorer.TopLevel = false;
            explorer.Visible = true;
            _mainForm.LeftContainer.Controls.Add(explorer);
            TabSheet t1 = new TabSheet("项目文档", 4);
            TabSheet t2 = new TabSheet("项目信息", 5);
            t1.Controls.Add(_projectDocExplorer);
            t2.Controls.Add(_projectInfoExplorer);

            explorer.TabWidgetControl.TabSheets.AddRange(new TabSheet[]{t1, t2});
            // The padding is set after AddRange so it covers every sheet in the collection. Each
            // sheet gets no side padding and 3 pixels at the top and bottom.
            foreach (TabSheet t in explorer.TabWidgetControl.TabSheets)
            {
                t.DockPadding.Left = t.DockPadding.Right = 0;
                t.DockPadding.Top = t.DockPadding.Bottom = 3;
            }
            // Selects the first tab, project documents, so it is the one shown at start.
            explorer.TabWidgetControl.SelectedIndex = 0;
        }

        /// <summary>
        /// 构造工作区
        /// </summary>
        private void BuildWorkspaceControls()
        {
            _workspace = new WorkspaceControl(_mainForm);
            _workspace.Dock = DockStyle.Fill;
            _mainForm.MainContainer.Controls.Add(_workspace);
        }
    }
}
