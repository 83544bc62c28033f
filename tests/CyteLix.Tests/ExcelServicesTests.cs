/*
 * Checks the report manager and report base class against a workbook that Save writes out as text:
 * each sheet is a bracketed name line, followed by one line per row with cells separated by tabs.
 * A small report subclass writes a DataTable into a named sheet. The tests cover saving, errors
 * kept for GetLastError, and column-name arithmetic.
 */
using System.Data;
using System.IO;
using CyvaNo.OfficeServices;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace CyteLix.Tests
{
	/// <summary>
	/// Excel services through the Excel stand-in.
	/// </summary>
	public class ExcelServicesTests
	{
		/// <summary>
		/// A report of the tests' own: writes its table to the sheet "报价" of its manager, from
		/// the row given as param (2 by default) and the column given as config (1 by default),
		/// every other column.
		/// </summary>
		private class PriceReport : BasicReportServices, IExcelReport
		{
			private DataTable _data;
			private int _startRow;
			private int _startColumn;

			/// <summary>
			/// Handlers are thrown away on add, so nothing subscribed here is ever called.
			/// </summary>
			public event ReportProcessingHandler Processing { add { } remove { } }

			/// <summary>
			/// The casts throw when data is not a DataTable, or when a non-null param or config is
			/// not a boxed int; a null param or config falls back to row 2 and column 1.
			/// </summary>
			public void Configure(object data, object param, object config)
			{
				_data = (DataTable)data;
				_startRow = param == null ? 2 : (int)param;
				_startColumn = config == null ? 1 : (int)config;
			}

			public bool Export()
			{
				// Create must run first, since the sheet is looked up through the manager that
				// Create attached.
				return WriteDataToSheet(_rom.GetWorksheet("报价"), _data, _startRow, _startColumn, 0, 1);
			}

			public void Destroy()
			{
				Detach();
			}

			public bool Create(object o)
			{
				// A non-manager argument throws on the cast; otherwise Create always reports
				// success.
				Attach((ReportObjectsManager)o);
				return true;
			}
		}

		[Fact]
		public void WorkbookWithSheetsAndCellsIsSaved()
		{
			ReportObjectsManager rom = new ReportObjectsManager();
			Assert.True(rom.Create());
			Excel._Worksheet sheet = rom.NewWorksheet("报价");
			Assert.Same(sheet, rom.GetWorksheet("报价"));
			Assert.Null(rom.GetWorksheet("无"));

			DataTable data = new DataTable();
			data.Columns.Add("项目");
			data.Columns.Add("金额", typeof(int));
			data.Rows.Add("土方", 1200);
			data.Rows.Add("钢筋", 3400);
			PriceReport report = new PriceReport();
			report.Create(rom);
			report.Configure(data, null, null);
			Assert.True(report.Export());

			string file = Path.Combine(Folders.NewTemp(), "报价.xls");
			Assert.True(rom.Save(file));
			// Row 1 is blank because the start row is 2. In row 2, 土方 lands in column 1 and 1200
			// in column 3, with column 2 empty, since the write skips every other column.
			Assert.Equal("[Sheet1]\n[报价]\n\n土方\t\t1200\n钢筋\t\t3400\n", File.ReadAllText(file));
			Assert.True(rom.Destroy());
		}

		[Fact]
		public void TakenSheetNamesAndCellZeroAreRecordedErrors()
		{
			ReportObjectsManager none = new ReportObjectsManager();
			Assert.Null(none.NewWorksheet("a"));
			Assert.False(none.Save("x.xls"));
			Assert.NotNull(none.GetLastError().Message);

			ReportObjectsManager rom = new ReportObjectsManager();
			rom.Create();
			rom.NewWorksheet("报价");
			Excel._Worksheet again = rom.NewWorksheet("报价");
			Assert.NotEqual("报价", again.Name);
			Assert.NotNull(rom.GetLastError().Message);

			PriceReport report = new PriceReport();
			report.Create(rom);
			DataTable data = new DataTable();
			data.Columns.Add("a");
			data.Columns.Add("b");
			data.Rows.Add("x", "y");
			// Column 0 fails; the next value still goes two columns on, and the write reports it.
			report.Configure(data, 1, 0);
			Assert.False(report.Export());
			Assert.NotNull(report.GetLastError().Message);
			string file = Path.Combine(Folders.NewTemp(), "报价.xls");
			rom.Save(file);
			Assert.Contains("[报价]\n\ty\n", File.ReadAllText(file));
		}

		[Fact]
		public void NextColumnNames()
		{
			BasicReportServices services = new BasicReportServices();
			// Names count in base 26 with letters A to Z and no zero: Z plus 1 carries to AA, AZ
			// plus 1 carries to BA, and ZZ plus 1 grows to AAA. A lowercase name returns null, and
			// an offset of 0 returns the name unchanged.
			Assert.Equal("D", services.NextExcelColumnName("A", 3));
			Assert.Equal("AA", services.NextExcelColumnName("Z", 1));
			Assert.Equal("BA", services.NextExcelColumnName("AZ", 1));
			Assert.Equal("AAA", services.NextExcelColumnName("ZZ", 1));
			Assert.Null(services.NextExcelColumnName("a", 1));
			Assert.Equal("Q", services.NextExcelColumnName("Q", 0));
		}
	}
}
