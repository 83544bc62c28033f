/*
 * Hosts a Word control filling the workspace and starts its Word instance on construction. As an
 * observer, it closes the open document without prompting whenever it is notified and no project
 * is open.
 */
using System;
using System.Windows.Forms;

using CyteLix.Objects;
using CyvaNo.OfficeServices;

namespace CyteLix.App
{
	/// <summary>
	/// 工作区，以Word控件显示打开的文档
	/// </summary>
	public class WorkspaceControl : System.Windows.Forms.UserControl, IObserver
	{
		private MainForm _mainForm;
		private WordControl _wordSheet;
		private System.ComponentModel.Container components = null;

		public WorkspaceControl(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
			// Word实例随工作区创建
			_wordSheet.Create();
		}

		/// <summary>
		/// 只读，Word文档控件
		/// </summary>
		public WordControl WordSheet
		{
			get { return _wordSheet; }
		}

		/// <summary>
		/// 项目关闭后，保存并关闭打开的文档
		/// </summary>
		public void RefreshEditors()
		{
			// Acts only when no project is open; when a project is opened or switched, this
			// control leaves the document as it is.
			if (_mainForm.TheProject == null)
			{
				_wordSheet.CloseDocument(true);
			}
		}

		//==================================以下是观察者模式的实现=================================
		public void Update(ISubject theChangedSubject)
		{
			// Each notification runs the check, so a repeated notice with no project calls
			// CloseDocument again.
			RefreshEditors();
		}
		//==================================观察者模式的实现完毕====================================

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this._wordSheet = new CyvaNo.OfficeServices.WordControl();
			this.SuspendLayout();
			// 
			// _wordSheet
			// 
			this._wordSheet.Dock = System.Windows.Forms.DockStyle.Fill;
			this._wordSheet.Name = "_wordSheet";
			// 
			// WorkspaceControl
			// 
			this.Controls.Add(this._wordSheet);
			this.Name = "WorkspaceControl";
			this.Size = new System.Drawing.Size(440, 336);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
