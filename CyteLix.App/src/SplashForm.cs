/*
 * A borderless-caption, topmost start screen with a title and one status line. Startup code
 * updates StatusMessage as loading proceeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyteLix.App
{
	/// <summary>
	/// 启动画面
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _lblTitle;
		private System.Windows.Forms.Label _lblStatus;
		private System.ComponentModel.Container components = null;

		public SplashForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 启动状态信息，设置后立即显示
		/// </summary>
		public string StatusMessage
		{
			get { return _lblStatus.Text; }
			set
			{
				_lblStatus.Text = value;
				// Repaints the label at once, so the new text is visible even while startup work
				// keeps the message loop from painting.
				_lblStatus.Refresh();
			}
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
			this._lblTitle = new System.Windows.Forms.Label();
			this._lblStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lblTitle
			// 
			this._lblTitle.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold);
			this._lblTitle.Location = new System.Drawing.Point(16, 48);
			this._lblTitle.Name = "_lblTitle";
			this._lblTitle.Size = new System.Drawing.Size(368, 40);
			this._lblTitle.Text = "星河标书制作系统";
			this._lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblStatus
			// 
			this._lblStatus.Location = new System.Drawing.Point(16, 152);
			this._lblStatus.Name = "_lblStatus";
			this._lblStatus.Size = new System.Drawing.Size(368, 20);
			this._lblStatus.Text = "";
			// 
			// SplashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(400, 184);
			this.Controls.Add(this._lblTitle);
			this.Controls.Add(this._lblStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "星河标书制作系统";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
