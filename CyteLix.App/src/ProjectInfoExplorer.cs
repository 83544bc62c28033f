/*
 * Shows the open project's info table in an editable two-column grid and marks the project dirty
 * when a row is edited or added. As an observer, it rebuilds the grid on every notification. The
 * rebuild swaps the table's RowChanged subscription so that only the shown table can flag the
 * project, and it disables the grid when no project is open.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CyteLix.Objects;

namespace CyteLix.App
{
	/// <summary>
	/// 项目信息浏览器，显示并编辑工程信息表
	/// </summary>
	public class ProjectInfoExplorer : System.Windows.Forms.UserControl, IObserver
	{
		private MainForm _mainForm;
		/// <summary>
		/// 当前显示的工程信息表
		/// </summary>
		private DataTable _infoTable;
		private PropertyDataGrid _dataGrid;
		private System.ComponentModel.Container components = null;

		public ProjectInfoExplorer(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
		}

		/// <summary>
		/// 刷新表格：显示打开项目的工程信息，没有项目时为空
		/// </summary>
		public void RefreshDataGrid()
		{
			// Stays null when no project is open, which leads to an empty, disabled grid.
			DataTable table = null;
			if (_mainForm.TheProject != null)
			{
				table = _mainForm.TheProject.ProjectFile.Tables[ProjectInfoTable.TABLE_NAME];
			}
			// Same table as before: nothing to rebuild, and re-subscribing would fire the handler
			// twice per edit.
			if (table == _infoTable)
				return;

			if (_infoTable != null)
			{
				// Edits to a table that is no longer shown would otherwise still mark whichever
				// project is current as changed.
				_infoTable.RowChanged -= new DataRowChangeEventHandler(InfoTable_RowChanged);
			}
			_infoTable = table;
			// 没有工程信息表时表格不可用，也不留焦点：Mono 的 DataGrid 失去焦点时要用它的表
			_dataGrid.Enabled = table != null;
			// If this control holds focus, it is moved to the next control on the form before the
			// grid is left without a table.
			if (table == null && ActiveControl != null)
				FindForm().SelectNextControl(_dataGrid, true, true, true, true);
			// Old styles are cleared so that a style for a previous table is not stacked with the
			// new one.
			_dataGrid.TableStyles.Clear();
			if (table != null)
			{
				// 信息名称和信息内容两列，由GUI工厂创建
				GUIFactory factory = AppConfiguration.GUIFactory;
				DataGridTableStyle style = new DataGridTableStyle();
				style.MappingName = ProjectInfoTable.TABLE_NAME;
				DataGridTextBoxColumn keyColumn = factory.CreateDataGridTextBoxColumn();
				keyColumn.MappingName = ProjectInfoTable.KEY_FIELD;
				keyColumn.HeaderText = ProjectInfoTable.KEY_FIELD;
				keyColumn.NullText = "";
				DataGridTextBoxColumn valueColumn = factory.CreateDataGridTextBoxColumn();
				valueColumn.MappingName = ProjectInfoTable.VALUE_FIELD;
				valueColumn.HeaderText = ProjectInfoTable.VALUE_FIELD;
				valueColumn.NullText = "";
				style.GridColumnStyles.AddRange(new DataGridColumnStyle[]{keyColumn, valueColumn});
				_dataGrid.TableStyles.Add(style);
				// Subscribed only after the style is built, and only for a non-null table, keeping
				// exactly one handler on the shown table.
				table.RowChanged += new DataRowChangeEventHandler(InfoTable_RowChanged);
			}
			_dataGrid.DataSource = table;
			// Forces the grid to redraw with the new source and style.
			_dataGrid.UpdateGrid();
		}

		/// <summary>
		/// 信息被编辑或添加后，项目需要保存
		/// </summary>
		private void InfoTable_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Deletes, commits and rollbacks are ignored; only edited or added rows mark the
			// project as changed.
			if (e.Action != DataRowAction.Change && e.Action != DataRowAction.Add)
				return;

			_mainForm.TheProject.IsChanged = true;
			CommandManager commandManager = _mainForm.CommandManager;
			// A fresh save command is installed and the command manager refreshed so that the save
			// action reflects the unsaved state.
			commandManager.FileSave.Command = new FileSaveCommand(_mainForm);
			commandManager.Refresh();
		}

		//==================================以下是观察者模式的实现=================================
		public void Update(ISubject theChangedSubject)
		{
			// Every notification re-reads TheProject, so opening, switching or closing a project
			// all pass through RefreshDataGrid.
			RefreshDataGrid();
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
			this._dataGrid = new CyteLix.App.PropertyDataGrid();
			((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _dataGrid
			// 
			this._dataGrid.CaptionText = "工程信息";
			this._dataGrid.DataMember = "";
			this._dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dataGrid.Enabled = false;
			this._dataGrid.Name = "_dataGrid";
			this._dataGrid.RowHeadersVisible = false;
			// 
			// ProjectInfoExplorer
			// 
			this.Controls.Add(this._dataGrid);
			this.Name = "ProjectInfoExplorer";
			this.Size = new System.Drawing.Size(288, 256);
			((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
