/*
 * Shows a fixed-size dialog with the owner window's title and an activation status line. The
 * caller sets Registered after construction to fill the second line. OK is both the accept and
 * cancel button, so Enter and Esc each close it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace CyteLix.App
{
	/// <summary>
	/// 关于对话框，显示产品是否已激活
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private MainForm _mainForm;
		private System.Windows.Forms.Label _lblProduct;
		private System.Windows.Forms.Label _lblRegistered;
		private System.Windows.Forms.Button _btnOK;
		private System.ComponentModel.Container components = null;

		public AboutForm(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
			_lblProduct.Text = mainForm.Text;
		}

		/// <summary>
		/// 产品是否已激活
		/// </summary>
		public bool Registered
		{
			// Write-only; until it is set, the second label keeps the empty text the designer left
			// it.
			set { _lblRegistered.Text = value ? "本产品已激活。" : "本产品尚未激活。"; }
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
			this._lblProduct = new System.Windows.Forms.Label();
			this._lblRegistered = new System.Windows.Forms.Label();
			this._btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblProduct
			// 
			this._lblProduct.Location = new System.Drawing.Point(16, 16);
			this._lblProduct.Name = "_lblProduct";
			this._lblProduct.Size = new System.Drawing.Size(312, 20);
			// 
			// _lblRegistered
			// 
			this._lblRegistered.Location = new System.Drawing.Point(16, 44);
			this._lblRegistered.Name = "_lblRegistered";
			this._lblRegistered.Size = new System.Drawing.Size(312, 20);
			// 
			// _btnOK
			// 
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(253, 76);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 23);
			this._btnOK.TabIndex = 0;
			this._btnOK.Text = "确定";
			// 
			// AboutForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this._btnOK;
			this.ClientSize = new System.Drawing.Size(344, 112);
			this.Controls.Add(this._lblProduct);
			this.Controls.Add(this._lblRegistered);
			this.Controls.Add(this._btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "关于 星河标书制作系统";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
