/*
 * A dialog that searches for, and replaces, text across the child files of one project node. The
 * constructor fills a three-column list with each child file's relative path. Find works on all
 * rows or only the selected rows, Replace only on the selected rows. For each row the code turns
 * the path back into a full path and a file guid, runs a ViewOpenCommand through the main form,
 * then queries the window manager's workspace WordSheet. Open and query must stay in that order,
 * because the query reads whatever sheet the workspace holds at that moment.
 */
namespace CyteLix.App
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using CyvaNo.Command;
	
	using CyteLix.Objects;
	using CyteLix.Services;

	/// <summary>
	/// Summary description for FindForm.
	/// </summary>
	public class FindForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies the project, the window manager, the messenger and the key check that the
		/// handlers below use.
		/// </summary>
		private MainForm _mainForm=null;
		/// <summary>
		/// Guid of the project node whose child files are listed.
		/// </summary>
		private string _guid=null;
		private WindowManager _wm=null;
		private ProjectManager _pm=null;
		private System.Windows.Forms.StatusBar _statusBar;
		private System.Windows.Forms.ListView _lvResult;
		private System.Windows.Forms.StatusBarPanel _findingInfo;
		private System.Windows.Forms.StatusBarPanel _count;
		private System.Windows.Forms.ColumnHeader _docName;
		private System.Windows.Forms.ColumnHeader _no;
		private System.Windows.Forms.ColumnHeader _docStatus;
		private System.Windows.Forms.Panel panelResult;
		private System.Windows.Forms.Panel panelParams;
		private System.Windows.Forms.Button _btnHelp;
		private System.Windows.Forms.Button _btnOpen;
		private System.Windows.Forms.Button _btnRemove;
		private System.Windows.Forms.Button _btnReplace;
		private System.Windows.Forms.TextBox _txtReplaceMent;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox _txtFind;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.GroupBox groupBoxLine;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RadioButton _ratSelected;
		private System.Windows.Forms.RadioButton _ratAll;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox _chkMatchWholeWord;
		private System.Windows.Forms.CheckBox _chkMatchCase;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FindForm(MainForm mainForm,string guid)
		{
			// Must run before InitializeFileList, because the list view is created here.
			InitializeComponent();
			this._mainForm=mainForm;
			this._guid=guid;
			this._wm=this._mainForm.WindowManager;
			this._pm=new ProjectManager();

			InitializeFileList();
		}

		/// <summary>
		/// Rows are numbered from 1 and start with an empty status cell; column 1 holds the
		/// relative path that every later lookup starts from. The list is never cleared, so calling
		/// this again appends rows after the existing ones.
		/// </summary>
		public void InitializeFileList()
		{
			ArrayList al=this._pm.GetChildFiles(this._mainForm.TheProject,this._guid);
			int index=1;
			ListViewItem item;
			foreach(string guid in al)
			{
				item=new ListViewItem(index.ToString());
				item.SubItems.Add(this._pm.GetFileRelativePath(_mainForm.TheProject,guid));
				item.SubItems.Add("");
				this._lvResult.Items.AddRange(new ListViewItem[]{item});
				index++;
			}
		}

		private void DoFindAll()
		{
			//查找文字
			string s=this._txtFind.Text.Trim();
			// Empty or whitespace-only search text returns before the status bar or any row
			// changes.
			if(s.Length==0)
			{
				return;
			}

			int i=0;
			int length=this._lvResult.Items.Count;
			// Progress is shown as completed/total, e.g. 0/5 before the loop and 5/5 after five
			// documents.
			this._count.Text="已经完成"+i.ToString()+"/"+length.ToString();
			foreach(ListViewItem item in this._lvResult.Items)
			{
				this._findingInfo.Text="正在搜索文档："+item.SubItems[1].Text;
				item.SubItems[2].Text="正在搜索..";
				// Repaints before the open and search block the UI thread, so the row's
				// in-progress text is visible meanwhile.
				this.Refresh();
				string file=this._pm.GetFullPathFromRelative(this._mainForm.TheProject,item.SubItems[1].Text);
				string guid=this._pm.GetFileGuid(this._mainForm.TheProject,file);
				Command cmd=new ViewOpenCommand(this._mainForm,guid);
				cmd.Execute();
			
				// Any result other than -1 counts as a hit, so ">0" means only that the text
				// occurs, not how often.
				if(this._wm.Workspace.WordSheet.FindString(s)!=-1)
				{
					item.SubItems[2].Text=">0";
				}
				else
				{
					item.SubItems[2].Text="0";
				}

				this._lvResult.Refresh();
				i++;
				this._count.Text="已经完成"+i.ToString()+"/"+length.ToString();
			}
		}

		/// <summary>
		/// Same steps as DoFindAll over SelectedItems only; with no selection the count reads 0/0
		/// and nothing is opened.
		/// </summary>
		private void DoFindSelected()
		{
			//查找文字
			string s=this._txtFind.Text.Trim();
			if(s.Length==0)
			{
				return;
			}

			int i=0;
			int length=this._lvResult.SelectedItems.Count;
			this._count.Text="已经完成"+i.ToString()+"/"+length.ToString();
			foreach(ListViewItem item in this._lvResult.SelectedItems)
			{
				this._findingInfo.Text="正在搜索文档："+item.SubItems[1].Text;
				item.SubItems[2].Text="正在搜索..";
				this.Refresh();
				string file=this._pm.GetFullPathFromRelative(this._mainForm.TheProject,item.SubItems[1].Text);
				string guid=this._pm.GetFileGuid(this._mainForm.TheProject,file);
				Command cmd=new ViewOpenCommand(this._mainForm,guid);
				cmd.Execute();
			
				if(this._wm.Workspace.WordSheet.FindString(s)!=-1)
				{
					item.SubItems[2].Text=">0";
				}
				else
				{
					item.SubItems[2].Text="0";
				}

				this._lvResult.Refresh();
				i++;
				this._count.Text="已经完成"+i.ToString()+"/"+length.ToString();
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelResult = new System.Windows.Forms.Panel();
			this._lvResult = new System.Windows.Forms.ListView();
			this._no = new System.Windows.Forms.ColumnHeader();
			this._docName = new System.Windows.Forms.ColumnHeader();
			this._docStatus = new System.Windows.Forms.ColumnHeader();
			this._statusBar = new System.Windows.Forms.StatusBar();
			this._findingInfo = new System.Windows.Forms.StatusBarPanel();
			this._count = new System.Windows.Forms.StatusBarPanel();
			this.panelParams = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this._ratSelected = new System.Windows.Forms.RadioButton();
			this._ratAll = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this._chkMatchWholeWord = new System.Windows.Forms.CheckBox();
			this._chkMatchCase = new System.Windows.Forms.CheckBox();
			this._btnHelp = new System.Windows.Forms.Button();
			this._btnOpen = new System.Windows.Forms.Button();
			this._btnRemove = new System.Windows.Forms.Button();
			this._btnReplace = new System.Windows.Forms.Button();
			this._txtReplaceMent = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this._txtFind = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this.groupBoxLine = new System.Windows.Forms.GroupBox();
			this.panelResult.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._findingInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._count)).BeginInit();
			this.panelParams.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelResult
			// 
			this.panelResult.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this._lvResult});
			this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelResult.DockPadding.All = 1;
			this.panelResult.Location = new System.Drawing.Point(2, 154);
			this.panelResult.Name = "panelResult";
			this.panelResult.Size = new System.Drawing.Size(505, 210);
			this.panelResult.TabIndex = 14;
			this.panelResult.Paint += new System.Windows.Forms.PaintEventHandler(this.panelResult_Paint);
			// 
			// _lvResult
			// 
			this._lvResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._lvResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this._no,
																						this._docName,
																						this._docStatus});
			this._lvResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lvResult.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this._lvResult.FullRowSelect = true;
			this._lvResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._lvResult.HideSelection = false;
			this._lvResult.Location = new System.Drawing.Point(1, 1);
			this._lvResult.Name = "_lvResult";
			this._lvResult.Size = new System.Drawing.Size(503, 208);
			this._lvResult.TabIndex = 15;
			this._lvResult.View = System.Windows.Forms.View.Details;
			this._lvResult.DoubleClick += new System.EventHandler(this._lvResult_DoubleClick);
			// 
			// _no
			// 
			this._no.Text = "序号";
			this._no.Width = 42;
			// 
			// _docName
			// 
			this._docName.Text = "文档名称";
			this._docName.Width = 375;
			// 
			// _docStatus
			// 
			this._docStatus.Text = "状态";
			this._docStatus.Width = 83;
			// 
			// _statusBar
			// 
			this._statusBar.Location = new System.Drawing.Point(2, 364);
			this._statusBar.Name = "_statusBar";
			this._statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this._findingInfo,
																						  this._count});
			this._statusBar.ShowPanels = true;
			this._statusBar.Size = new System.Drawing.Size(505, 22);
			this._statusBar.SizingGrip = false;
			this._statusBar.TabIndex = 15;
			// 
			// _findingInfo
			// 
			this._findingInfo.Width = 400;
			// 
			// panelParams
			// 
			this.panelParams.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.label5,
																					  this._ratSelected,
																					  this._ratAll,
																					  this.label4,
																					  this._chkMatchWholeWord,
																					  this._chkMatchCase,
																					  this._btnHelp,
																					  this._btnOpen,
																					  this._btnRemove,
																					  this._btnReplace,
																					  this._txtReplaceMent,
																					  this.label3,
																					  this._txtFind,
																					  this.label1,
																					  this._btnCancel,
																					  this._btnOK,
																					  this.groupBoxLine});
			this.panelParams.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelParams.Location = new System.Drawing.Point(2, 2);
			this.panelParams.Name = "panelParams";
			this.panelParams.Size = new System.Drawing.Size(505, 152);
			this.panelParams.TabIndex = 16;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(120, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(67, 15);
			this.label5.TabIndex = 37;
			this.label5.Text = "替换选项:";
			// 
			// _ratSelected
			// 
			this._ratSelected.Checked = true;
			this._ratSelected.Location = new System.Drawing.Point(8, 96);
			this._ratSelected.Name = "_ratSelected";
			this._ratSelected.Size = new System.Drawing.Size(96, 24);
			this._ratSelected.TabIndex = 36;
			this._ratSelected.TabStop = true;
			this._ratSelected.Text = "选定的文档";
			// 
			// _ratAll
			// 
			this._ratAll.Location = new System.Drawing.Point(8, 120);
			this._ratAll.Name = "_ratAll";
			this._ratAll.Size = new System.Drawing.Size(96, 24);
			this._ratAll.TabIndex = 35;
			this._ratAll.Text = "全部文档";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 80);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 17);
			this.label4.TabIndex = 34;
			this.label4.Text = "查找位置:";
			// 
			// _chkMatchWholeWord
			// 
			this._chkMatchWholeWord.Location = new System.Drawing.Point(120, 120);
			this._chkMatchWholeWord.Name = "_chkMatchWholeWord";
			this._chkMatchWholeWord.Size = new System.Drawing.Size(96, 24);
			this._chkMatchWholeWord.TabIndex = 33;
			this._chkMatchWholeWord.Text = "全字匹配";
			// 
			// _chkMatchCase
			// 
			this._chkMatchCase.Checked = true;
			this._chkMatchCase.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkMatchCase.Location = new System.Drawing.Point(120, 96);
			this._chkMatchCase.Name = "_chkMatchCase";
			this._chkMatchCase.Size = new System.Drawing.Size(96, 24);
			this._chkMatchCase.TabIndex = 32;
			this._chkMatchCase.Text = "区分大小写";
			// 
			// _btnHelp
			// 
			this._btnHelp.Location = new System.Drawing.Point(408, 120);
			this._btnHelp.Name = "_btnHelp";
			this._btnHelp.Size = new System.Drawing.Size(89, 23);
			this._btnHelp.TabIndex = 27;
			this._btnHelp.Text = "我的助手";
			this._btnHelp.Click += new System.EventHandler(this._btnHelp_Click);
			// 
			// _btnOpen
			// 
			this._btnOpen.Location = new System.Drawing.Point(216, 120);
			this._btnOpen.Name = "_btnOpen";
			this._btnOpen.Size = new System.Drawing.Size(89, 23);
			this._btnOpen.TabIndex = 26;
			this._btnOpen.Text = "打开文档";
			this._btnOpen.Click += new System.EventHandler(this._btnOpen_Click);
			// 
			// _btnRemove
			// 
			this._btnRemove.Location = new System.Drawing.Point(312, 120);
			this._btnRemove.Name = "_btnRemove";
			this._btnRemove.Size = new System.Drawing.Size(89, 23);
			this._btnRemove.TabIndex = 25;
			this._btnRemove.Text = "移除文档";
			this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
			// 
			// _btnReplace
			// 
			this._btnReplace.Location = new System.Drawing.Point(408, 36);
			this._btnReplace.Name = "_btnReplace";
			this._btnReplace.Size = new System.Drawing.Size(89, 23);
			this._btnReplace.TabIndex = 24;
			this._btnReplace.Text = "替换";
			this._btnReplace.Click += new System.EventHandler(this._btnReplace_Click);
			// 
			// _txtReplaceMent
			// 
			this._txtReplaceMent.Location = new System.Drawing.Point(87, 37);
			this._txtReplaceMent.Name = "_txtReplaceMent";
			this._txtReplaceMent.Size = new System.Drawing.Size(308, 21);
			this._txtReplaceMent.TabIndex = 23;
			this._txtReplaceMent.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 17);
			this.label3.TabIndex = 22;
			this.label3.Text = "替换为:";
			// 
			// _txtFind
			// 
			this._txtFind.Location = new System.Drawing.Point(87, 9);
			this._txtFind.Name = "_txtFind";
			this._txtFind.Size = new System.Drawing.Size(308, 21);
			this._txtFind.TabIndex = 18;
			this._txtFind.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 17);
			this.label1.TabIndex = 17;
			this.label1.Text = "查找内容:";
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(408, 64);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(89, 23);
			this._btnCancel.TabIndex = 15;
			this._btnCancel.Text = "关闭";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnOK
			// 
			this._btnOK.Location = new System.Drawing.Point(408, 8);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(89, 23);
			this._btnOK.TabIndex = 14;
			this._btnOK.Text = "查找";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// groupBoxLine
			// 
			this.groupBoxLine.Location = new System.Drawing.Point(8, 64);
			this.groupBoxLine.Name = "groupBoxLine";
			this.groupBoxLine.Size = new System.Drawing.Size(392, 8);
			this.groupBoxLine.TabIndex = 13;
			this.groupBoxLine.TabStop = false;
			// 
			// FindForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(509, 388);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelResult,
																		  this.panelParams,
																		  this._statusBar});
			this.DockPadding.All = 2;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FindForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "查找和替换";
			this.TopMost = true;
			this.panelResult.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._findingInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._count)).EndInit();
			this.panelParams.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			// The selected-documents radio button is checked by default, so Find covers only the
			// selection unless "all" is picked.
			if(this._ratAll.Checked)
			{
				this.DoFindAll();
			}
			else
			{
				this.DoFindSelected();
			}
			
			// Resets the status panel after either loop, including when it returned early on empty
			// text.
			this._findingInfo.Text="就绪";
		}

		private void _lvResult_DoubleClick(object sender, System.EventArgs e)
		{
			this.OpenDocument();
		}

		/// <summary>
		/// Removing rows does not renumber the first column, so gaps remain in the numbering.
		/// </summary>
		private void _btnRemove_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem item in this._lvResult.SelectedItems)
			{
				this._lvResult.Items.Remove(item);
			}
		}

		private void _btnReplace_Click(object sender, System.EventArgs e)
		{
			// Replace does nothing until the main form's key check passes; the user gets an
			// assistant message instead.
			if(!this._mainForm.ValidateKey())
			{
				this._mainForm.GetMessenger().CallAssistant("软件需要激活","激活是免费的.请执行<帮助>菜单的<免费激活产品...>命令。",150,4000,200);
				return;
			}

			//查找文字
			string s=this._txtFind.Text.Trim();
			if(s.Length==0)
			{
				return;
			}

			// The replacement is trimmed but may be empty, unlike the search text.
			string r=this._txtReplaceMent.Text.Trim();

			int i=0;
			int length=this._lvResult.SelectedItems.Count;
			this._count.Text="已经完成"+i.ToString()+"/"+length.ToString();
			foreach(ListViewItem item in this._lvResult.SelectedItems)
			{
				this._findingInfo.Text="正在替换文档："+item.SubItems[1].Text;
				item.SubItems[2].Text="正在替换..";
				this._lvResult.Refresh();
				string file=this._pm.GetFullPathFromRelative(this._mainForm.TheProject,item.SubItems[1].Text);
				string guid=this._pm.GetFileGuid(this._mainForm.TheProject,file);
				Command cmd=new ViewOpenCommand(this._mainForm,guid);
				cmd.Execute();
			
				// The cell changes to done only when ReplaceDocumentText returns true, else to not replaced.
				if(this._wm.Workspace.WordSheet.ReplaceDocumentText(s,r,this._chkMatchCase.Checked,this._chkMatchWholeWord.Checked))
				{
					item.SubItems[2].Text="替换完成";
				}
				else
				{
					item.SubItems[2].Text="未替换";
				}

				this._lvResult.Refresh();
				i++;
				this._count.Text="已经完成"+i.ToString()+"/"+length.ToString();
			}
			this._findingInfo.Text="就绪";
		}

		private void _btnOpen_Click(object sender, System.EventArgs e)
		{
			this.OpenDocument();
		}

		private void OpenDocument()
		{
			if(this._lvResult.SelectedItems.Count>0)
			{
				// Only the first selected row is opened, even when several are selected.
				ListViewItem item=this._lvResult.SelectedItems[0];
				string file=this._pm.GetFullPathFromRelative(this._mainForm.TheProject,item.SubItems[1].Text);
				string guid=this._pm.GetFileGuid(this._mainForm.TheProject,file);
				Command cmd=new ViewOpenCommand(this._mainForm,guid);
				cmd.Execute();
			}
		}

		private void _btnHelp_Click(object sender, System.EventArgs e)
		{
			if(this._mainForm!=null)
			{
				// Tells the user that replace acts on the selected rows only and that removing
				// unneeded rows speeds up the run.
				string help="一、替换操作仅针对选定的文档进行。(Shift 或 Ctrl+单击 可以选定多行)\r\n"+
					"二、移除不需要操作的文档可以提高效率";
				this._mainForm.GetMessenger().CallAssistant(this.Text,help,150,6000,200);
			}
		}

		private void panelResult_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			Rectangle rect=this.panelResult.ClientRectangle;
			// The panel has 1-pixel dock padding, so this gray border shows around the list view
			// filling it.
			ControlPaint.DrawBorder(g,rect,Color.Gray,ButtonBorderStyle.Solid);
		}
	}
}
