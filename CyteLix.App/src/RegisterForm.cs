/*
 * Asks for a product key and returns it trimmed through ProductKey. Unlike the other input
 * dialogs, OK does not check the text, so an empty key also closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using CyteLix.App;

namespace CyteLix.App.Register
{
	/// <summary>
	/// 产品激活对话框
	/// </summary>
	public class RegisterForm : System.Windows.Forms.Form
	{
		private MainForm _mainForm;
		private System.Windows.Forms.Label _lblName;
		private System.Windows.Forms.TextBox _txtProductKey;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;
		private System.ComponentModel.Container components = null;

		public RegisterForm(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
		}

		/// <summary>
		/// 只读，产品密钥
		/// </summary>
		public string ProductKey
		{
			// Trimmed, so a key pasted with surrounding spaces comes back without them.
			get { return _txtProductKey.Text.Trim(); }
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
			this._lblName = new System.Windows.Forms.Label();
			this._txtProductKey = new System.Windows.Forms.TextBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblName
			// 
			this._lblName.Location = new System.Drawing.Point(12, 16);
			this._lblName.Name = "_lblName";
			this._lblName.Size = new System.Drawing.Size(80, 17);
			this._lblName.Text = "产品密钥:";
			// 
			// _txtProductKey
			// 
			this._txtProductKey.Location = new System.Drawing.Point(96, 13);
			this._txtProductKey.Name = "_txtProductKey";
			this._txtProductKey.Size = new System.Drawing.Size(235, 21);
			this._txtProductKey.TabIndex = 0;
			// 
			// _btnOK
			// 
			this._btnOK.Location = new System.Drawing.Point(172, 48);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 23);
			this._btnOK.TabIndex = 1;
			this._btnOK.Text = "确定";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(256, 48);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "取消";
			// 
			// RegisterForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(344, 84);
			this.Controls.Add(this._lblName);
			this.Controls.Add(this._txtProductKey);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegisterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "免费激活产品";
			this.ResumeLayout(false);

		}
		#endregion

		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			// No check on the key; whatever was typed, including nothing, is accepted.
			this.DialogResult = DialogResult.OK;
		}
	}
}
