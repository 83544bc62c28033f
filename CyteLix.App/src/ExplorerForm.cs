/*
 * Hosts a tab strip that fills this borderless window. The strip comes from the configured GUI
 * factory and is given an image list from an embedded bitmap. Other code reaches the strip through
 * TabWidgetControl to add its tabs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CyvaNo.Command.Common;
using CyvaNo.CommonCtrl.Controls;

namespace CyteLix.App
{
	/// <summary>
	/// 浏览器窗体，以标签栏承载项目文档和项目信息浏览器
	/// </summary>
	public class ExplorerForm : System.Windows.Forms.Form
	{
		private MainForm _mainForm;
		private TabWidget _tabWidget;
		private System.ComponentModel.Container components = null;

		public ExplorerForm(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
			// 标签栏由GUI工厂创建，使用浏览器图像
			_tabWidget = AppConfiguration.GUIFactory.CreateTabWidget();
			// The bitmap is cut into 16x16 images starting at the top-left corner. Type.GetType
			// returns null if this class is ever renamed or moved and the string is not updated.
			_tabWidget.ImageList = ResourceHelper.LoadBitmapStrip(Type.GetType("CyteLix.App.ExplorerForm"),
				"CyteLix.App.Resx.ExplorerImages.bmp",
				new Size(16, 16), new Point(0, 0));
			_tabWidget.Dock = DockStyle.Fill;
			// Added after InitializeComponent so that Dock Fill takes the whole client area.
			this.Controls.Add(_tabWidget);
		}

		/// <summary>
		/// 只读，标签栏
		/// </summary>
		public TabWidget TabWidgetControl
		{
			get { return _tabWidget; }
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			// 
			// ExplorerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(240, 480);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ExplorerForm";
			this.ShowInTaskbar = false;
			this.Text = "ExplorerForm";
		}
		#endregion
	}
}
