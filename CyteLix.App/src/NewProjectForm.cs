/*
 * Collects a project name, a target folder and a project template. The constructor pre-fills the
 * folder with the user's documents folder. It loads the project template list and filters it to
 * rows of the bid project type. The browse button can replace the folder, and OK closes the dialog
 * once the name is not blank. The caller then reads the three properties.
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
	/// 新建项目对话框：项目名称、位置和项目模板
	/// </summary>
	public class NewProjectForm : System.Windows.Forms.Form
	{
		private MainForm _mainForm;
		private System.Windows.Forms.Label _lblTemplates;
		private System.Windows.Forms.ListBox _lstTemplates;
		private System.Windows.Forms.Label _lblName;
		private System.Windows.Forms.TextBox _txtName;
		private System.Windows.Forms.Label _lblLocation;
		private System.Windows.Forms.TextBox _txtLocation;
		private System.Windows.Forms.Button _btnBrowse;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;
		private System.ComponentModel.Container components = null;

		public NewProjectForm(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
			// Default location; the user may overwrite it by typing or through the browse button.
			_txtLocation.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			// 模板列表中的项目模板
			XmlFileManager fm = new XmlFileManager();
			// Uses the project list setting rather than the file list, but reads it with the same
			// template file schema.
			XmlFile templates = fm.Open(new TemplateFile(), TracerConfiguration.AppRoot + "\\" + AppConfiguration.TemplateProjectList);
			DataView view = new DataView(templates.Tables[TemplateTable.TEMPLATE_TABLE]);
			// Builds a filter of the form typefield='BidProject' from the enum's name, so rows of
			// any other type are hidden from the list.
			view.RowFilter = TemplateTable.TYPE_FIELD + "='" + XmlFileType.BidProject.ToString() + "'";
			_lstTemplates.DisplayMember = TemplateTable.NAME_FIELD;
			_lstTemplates.ValueMember = TemplateTable.REL_PATH_FIELD;
			_lstTemplates.DataSource = view;
		}

		/// <summary>
		/// 只读，项目名称
		/// </summary>
		public string ProjectName
		{
			get { return _txtName.Text.Trim(); }
		}

		/// <summary>
		/// 只读，项目位置
		/// </summary>
		public string ProjectLocation
		{
			// Trimmed, but not checked for existence; the dialog accepts any text here.
			get { return _txtLocation.Text.Trim(); }
		}

		/// <summary>
		/// 只读，选中模板的工程文件
		/// </summary>
		public string TemplateName
		{
			// Joins the application root and the selected row's relative path; with nothing
			// selected, this is the root plus a trailing backslash.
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
			this._lblLocation = new System.Windows.Forms.Label();
			this._txtLocation = new System.Windows.Forms.TextBox();
			this._btnBrowse = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblTemplates
			// 
			this._lblTemplates.Location = new System.Drawing.Point(12, 12);
			this._lblTemplates.Name = "_lblTemplates";
			this._lblTemplates.Size = new System.Drawing.Size(100, 17);
			this._lblTemplates.Text = "项目模板:";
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
			// _lblLocation
			// 
			this._lblLocation.Location = new System.Drawing.Point(12, 201);
			this._lblLocation.Name = "_lblLocation";
			this._lblLocation.Size = new System.Drawing.Size(60, 17);
			this._lblLocation.Text = "位置:";
			// 
			// _txtLocation
			// 
			this._txtLocation.Location = new System.Drawing.Point(76, 198);
			this._txtLocation.Name = "_txtLocation";
			this._txtLocation.Size = new System.Drawing.Size(256, 21);
			this._txtLocation.TabIndex = 2;
			// 
			// _btnBrowse
			// 
			this._btnBrowse.Location = new System.Drawing.Point(337, 197);
			this._btnBrowse.Name = "_btnBrowse";
			this._btnBrowse.Size = new System.Drawing.Size(75, 23);
			this._btnBrowse.TabIndex = 3;
			this._btnBrowse.Text = "浏览...";
			this._btnBrowse.Click += new System.EventHandler(this._btnBrowse_Click);
			// 
			// _btnOK
			// 
			this._btnOK.Location = new System.Drawing.Point(256, 236);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 23);
			this._btnOK.TabIndex = 4;
			this._btnOK.Text = "确定";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(337, 236);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 5;
			this._btnCancel.Text = "取消";
			// 
			// NewProjectForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 272);
			this.Controls.Add(this._lblTemplates);
			this.Controls.Add(this._lstTemplates);
			this.Controls.Add(this._lblName);
			this.Controls.Add(this._txtName);
			this.Controls.Add(this._lblLocation);
			this.Controls.Add(this._txtLocation);
			this.Controls.Add(this._btnBrowse);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewProjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "新建标书项目";
			this.ResumeLayout(false);

		}
		#endregion

		private void _btnBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			// The browser opens at whatever the text box holds. If the user cancels, the text
			// stays as it was.
			dlg.SelectedPath = _txtLocation.Text;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				_txtLocation.Text = dlg.SelectedPath;
			}
		}

		/// <summary>
		/// Only the name is required; the location and template are not validated before closing
		/// with OK.
		/// </summary>
		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			// 项目名称不能为空
			if (this._txtName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "请输入项目名称。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
