/*
 * Asks for a new file name and a template. The constructor loads the template list file under the
 * application root into a list box: rows show the name field and carry the relative path as their
 * value. The caller reads FileName and TemplateName only after the dialog returns OK, which
 * happens only when the name is not blank.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CyvaNo.SystemTracer;
using CyteLix.Objects;
using CyteLix.Services;

namespace CyteLix.App
{
	/// <summary>
	/// 添加新文件对话框：文件名称和文件模板
	/// </summary>
	public class NewFileForm : System.Windows.Forms.Form
	{
		private MainForm _mainForm;
		private System.Windows.Forms.Label _lblTemplates;
		private System.Windows.Forms.ListBox _lstTemplates;
		private System.Windows.Forms.Label _lblName;
		private System.Windows.Forms.TextBox _txtName;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;
		private System.ComponentModel.Container components = null;

		public NewFileForm(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
			// 文件模板列表
			XmlFileManager fm = new XmlFileManager();
			// The list path is the application root joined by a backslash to the configured list
			// file name, so that setting must be a relative path.
			XmlFile templates = fm.Open(new TemplateFile(), TracerConfiguration.AppRoot + "\\" + AppConfiguration.TemplateFileList);
			// Display and value members are set before DataSource so that the list binds with the
			// right columns on the first pass.
			DataView view = new DataView(templates.Tables[TemplateTable.TEMPLATE_TABLE]);
			_lstTemplates.DisplayMember = TemplateTable.NAME_FIELD;
			_lstTemplates.ValueMember = TemplateTable.REL_PATH_FIELD;
			_lstTemplates.DataSource = view;
		}

		/// <summary>
		/// 只读，文件名称(不含扩展名)
		/// </summary>
		public string FileName
		{
			// Surrounding spaces are dropped; "  draft " becomes "draft".
			get { return _txtName.Text.Trim(); }
		}

		/// <summary>
		/// 只读，选中的文件模板
		/// </summary>
		public string TemplateName
		{
			// If no template is selected, SelectedValue is null and the result is just the root
			// followed by a trailing backslash.
			get { return TracerConfiguration.AppRoot + "\\" + _lstTemplates.SelectedValue; }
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
			this._lblTemplates = new System.Windows.Forms.Label();
			this._lstTemplates = new System.Windows.Forms.ListBox();
			this._lblName = new System.Windows.Forms.Label();
			this._txtName = new System.Windows.Forms.TextBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblTemplates
			// 
			this._lblTemplates.Location = new System.Drawing.Point(12, 12);
			this._lblTemplates.Name = "_lblTemplates";
			this._lblTemplates.Size = new System.Drawing.Size(100, 17);
			this._lblTemplates.Text = "文件模板:";
			// 
			// _lstTemplates
			// 
			this._lstTemplates.Location = new System.Drawing.Point(12, 32);
			this._lstTemplates.Name = "_lstTemplates";
			this._lstTemplates.Size = new System.Drawing.Size(400, 124);
			this._lstTemplates.TabIndex = 0;
			// 
			// _lblName
			// 
			this._lblName.Location = new System.Drawing.Point(12, 171);
			this._lblName.Name = "_lblName";
			this._lblName.Size = new System.Drawing.Size(60, 17);
			this._lblName.Text = "名称:";
			// 
			// _txtName
			// 
			this._txtName.Location = new System.Drawing.Point(76, 168);
			this._txtName.Name = "_txtName";
			this._txtName.Size = new System.Drawing.Size(336, 21);
			this._txtName.TabIndex = 1;
			// 
			// _btnOK
			// 
			this._btnOK.Location = new System.Drawing.Point(256, 206);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 23);
			this._btnOK.TabIndex = 2;
			this._btnOK.Text = "确定";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(337, 206);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 3;
			this._btnCancel.Text = "取消";
			// 
			// NewFileForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 242);
			this.Controls.Add(this._lblTemplates);
			this.Controls.Add(this._lstTemplates);
			this.Controls.Add(this._lblName);
			this.Controls.Add(this._txtName);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewFileForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "添加新文件";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A name of only spaces counts as empty. Setting DialogResult here is what closes the
		/// modal dialog, because this button has no DialogResult of its own.
		/// </summary>
		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			// 文件名称不能为空
			if (this._txtName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "请输入文件名称。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
