// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program that this machine lacks).
// A workbook keeps its sheets and cells in memory; SaveCopyAs writes it as text: for each sheet a
// [name] line, then its rows with the cells separated by tabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
	public interface _Application
	{
		Workbooks Workbooks { get; }
		bool DisplayAlerts { get; set; }
		bool Visible { get; set; }
		void Quit();
	}

	public class ApplicationClass : _Application
	{
		private Workbooks _workbooks = new Workbooks();

		public Workbooks Workbooks { get { return _workbooks; } }
		public bool DisplayAlerts { get; set; }
		public bool Visible { get; set; }

		public void Quit()
		{
		}
	}

	public class Workbooks
	{
		/// <summary>
		/// A new workbook with one sheet.
		/// </summary>
		public _Workbook Add(object template)
		{
			_Workbook workbook = new _Workbook();
			workbook.Sheets.Add(null, null, null, null);
			return workbook;
		}
	}

	public class _Workbook
	{
		private Sheets _sheets = new Sheets();

		public Sheets Sheets { get { return _sheets; } }

		public void SaveCopyAs(object fileName)
		{
			StringBuilder text = new StringBuilder();
			foreach (_Worksheet sheet in _sheets)
			{
				text.Append("[" + sheet.Name + "]\n");
				sheet.Cells.Write(text);
			}
			File.WriteAllText((string)fileName, text.ToString(), Encoding.UTF8);
		}
	}

	public class Sheets : IEnumerable
	{
		private ArrayList _list = new ArrayList();

		/// <summary>
		/// Adds a sheet named SheetN after the others; the arguments are not used.
		/// </summary>
		public object Add(object before, object after, object count, object type)
		{
			_Worksheet sheet = new _Worksheet(this, "Sheet" + (_list.Count + 1));
			_list.Add(sheet);
			return sheet;
		}

		internal bool HasName(string name)
		{
			foreach (_Worksheet sheet in _list)
				if (string.Compare(sheet.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
					return true;
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}

	public class _Worksheet
	{
		private Sheets _sheets;
		private string _name;
		private Range _cells = new Range();

		internal _Worksheet(Sheets sheets, string name)
		{
			_sheets = sheets;
			_name = name;
		}

		/// <summary>
		/// A name another sheet of the workbook has is refused.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				if (string.Compare(_name, value, StringComparison.OrdinalIgnoreCase) != 0 && _sheets.HasName(value))
					throw new System.Runtime.InteropServices.COMException("工作表名称 " + value + " 已被使用");
				_name = value;
			}
		}

		public Range Cells { get { return _cells; } }
	}

	/// <summary>
	/// The cells of a sheet, numbered from 1.
	/// </summary>
	public class Range
	{
		private SortedDictionary<int, SortedDictionary<int, object>> _rows = new SortedDictionary<int, SortedDictionary<int, object>>();

		public object this[object row, object column]
		{
			set
			{
				int r = Check(row);
				if (!_rows.ContainsKey(r))
					_rows[r] = new SortedDictionary<int, object>();
				_rows[r][Check(column)] = value;
			}
		}

		private static int Check(object index)
		{
			int i = Convert.ToInt32(index);
			if (i < 1)
				throw new System.Runtime.InteropServices.COMException("单元格从 1 开始编号");
			return i;
		}

		internal void Write(StringBuilder text)
		{
			int last = 0;
			foreach (SortedDictionary<int, object> cells in _rows.Values)
				foreach (int column in cells.Keys)
					last = Math.Max(last, column);
			int lastRow = 0;
			foreach (int row in _rows.Keys)
			{
				for (lastRow++; lastRow < row; lastRow++)
					text.Append("\n");
				string[] line = new string[last];
				for (int column = 1; column <= last; column++)
				{
					object value;
					line[column - 1] = _rows[row].TryGetValue(column, out value) && value != null ? value.ToString() : "";
				}
				text.Append(string.Join("\t", line) + "\n");
			}
		}
	}
}
