using System;
using System.Collections;
using System.Reflection;
using Excel=Microsoft.Office.Interop.Excel;

namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// This class is used to operate the Excel object:Workbooks,
	/// Workbook,and manage the other report instances througth those
	/// Excel objects.
	/// </summary>
	public class ReportObjectsManager:BasicServices
	{
		/// <summary>
		/// Excel instance
		/// </summary>
		private Excel._Application _xlApp=null;
		/// <summary>
		/// Excel workbooks
		/// </summary>
		private Excel.Workbooks _xlWbs=null;
		/// <summary>
		/// Excel Workbook instance
		/// </summary>
		private Excel._Workbook  _xlWB =null;
		/// <summary>
		/// The report object list been bounded to
		/// this object
		/// </summary>
		private ArrayList _list=new ArrayList ();
		/// <summary>
		/// Constructor
		/// </summary>
		public ReportObjectsManager()
		{
		}
		/// <summary>
		/// Create the Excel instance and Workbooks object
		/// </summary>
		/// <returns>True if operation is succeed otherwise False</returns>
		protected bool CreateExcelInstance()
		{
			try
			{
				// If CreateInstance returns null, the Workbooks access throws here, and the null
				// result is then reported through the return value.
				_xlApp=CreateInstance ();
				_xlWbs=_xlApp.Workbooks ;
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
			}
			return _xlApp!=null;
		}	
		/// <summary>
		/// Create the Excel Workbook object and add to 
		/// the workbooks.
		/// </summary>
		/// <remarks>
		/// In currnt version the report manager object
		/// will keep the only one workbook,the application
		/// may cause some error if we add more than one workbook.
		/// </remarks>
		/// <returns>True if operation is succeed otherwise False</returns>
		protected bool CreateExcelWorkbook()			
		{
			if(_xlApp==null)
				return false;

			try
			{
                // Alerts are turned off so that later Excel calls do not stop on dialogs that
                // nobody can answer.
                _xlApp.DisplayAlerts=false;				
				// Each call adds another workbook and replaces the one held here, so only the most
				// recent workbook is tracked.
				_xlWB =_xlWbs.Add (Missing.Value);
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
			}			
			return _xlWB!=null;
		}		
		/// <summary>
		/// Stop all object's report processes and
		/// release all objects
		/// </summary>
		protected void FreezeAllReports()
		{
			// Freeze only drops each report's link to this manager, and the list is cleared
			// afterwards, so Detach calls made after this have nothing to remove.
			foreach(IExcelReport  o in _list)
			{
				o.Freeze();
			}
			_list.Clear ();
		}
		/// <summary>
		/// Create the Excel instance object and workbooks object
		/// </summary>
		/// <returns>True if operation is succeed otherwise False</returns>
		public bool Create()
		{
			if(CreateExcelInstance()==false)
				return false;
			// Create has to succeed before NewWorksheet, GetWorksheet or Save can do anything.
			return CreateExcelWorkbook();
		}
		/// <summary>
		/// Open the Excel window or close it
		/// </summary>
		/// <param name="visible">True for heopen</param>
		public void ShowExcelWindow(bool visible)
		{
			if(_xlApp!=null)
				_xlApp.Visible =visible;
		}
		/// <summary>
		/// Destroy all COM interface pointer 
		/// </summary>
		/// <returns></returns>
		public bool Destroy()
		{
			// Freeze all report objects
			FreezeAllReports ();
			// Release the COM object
			if(_xlApp!=null)
			{
				try
				{
					// Close the Excel process
					_xlApp.Quit();
					// Release the COM objects
					ReleaseComObject (_xlWB);
					ReleaseComObject (_xlWbs);
					ReleaseComObject (_xlApp);
					_xlWB=null;
					_xlWbs=null;
					_xlApp=null;
					// We must fouce the gc process does work right now
					GC.Collect();
				}
				catch(Exception e)
				{
					_lastError.Reset();
					_lastError.FromExcetion (e);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Create a new worksheet with the special name
		/// </summary>
		/// <param name="name">A string of worksheet name</param>
		/// <returns>A new create worksheet</returns>
		public Excel._Worksheet NewWorksheet(string name)
		{
			if(_xlWB==null)
			{
				_lastError.Reset ();
				_lastError.Source="CyvaNo.Office.ExcelServices.Reports.ReportObjectsManager:NewWorksheet";
				_lastError.Message="New Worksheet object failed caused by the the WorkBook is null";
				return null;
			}

			Excel._Worksheet  sheet=null;
			try
			{
                // With every argument missing, Excel adds the sheet before the active sheet.
                sheet=(Excel._Worksheet)_xlWB.Sheets .Add(
						Missing.Value,Missing.Value,Missing.Value,Missing.Value);
				// A name that Excel rejects, such as a duplicate, throws here; the sheet has
				// already been added but the method returns it unnamed.
				sheet.Name =name;

			}
			catch(Exception e)
			{
				_lastError.Reset ();
				_lastError.FromExcetion (e);
			}
			return sheet;
		}
		/// <summary>
		/// 返回一个工作表对象通过name
		/// </summary>
		/// <param name="name">An existed work sheet name</param>
		/// <returns>A COM object of Excel._Worksheet</returns>
		public Excel._Worksheet GetWorksheet(string name)
		{
			Excel._Worksheet  w =null;
			try
			{
				// Fails with a null workbook and the error is recorded; the whole loop runs, so
				// when several sheets match, the last one wins.
				foreach(Excel._Worksheet  o in _xlWB.Sheets )
				{
					if(o.Name==name)
						w=o;
				}
			}
			catch(Exception e)
			{
				_lastError.Reset ();
				_lastError.FromExcetion (e);
			}
			return w;
		}
		/// <summary>
		/// 返回Excel Application对象
		/// </summary>
		/// <returns></returns>
		public Excel._Application GetExcelInstance()
		{
			return _xlApp;
		}
		/// <summary>
		/// 返回WorkBook对象
		/// </summary>
		/// <returns>A COM object of Excel._Workbook </returns>
		public Excel._Workbook GetExcelWorkbook()
		{
			return _xlWB;
		}
		/// <summary>
		/// Bind the report object to manager
		/// </summary>
		/// <param name="o">A report object implement IExcelReport interface</param>
		public void AddRef(IExcelReport o)
		{
			_list.Add (o);
		}
		/// <summary>
		/// Unbind the report object from the manager
		///note :unbind it will not free the object
		/// </summary>
		/// <param name="o">A report object implement IExcelReport interface</param>
		public void ReleaseRef(IExcelReport o)
		{
			_list.Remove (o);
		}
		/// <summary>
		/// Save excel's content in the disc file
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		public bool Save(string file)
		{
			if(_xlWB==null)
			{
				_lastError.Reset();
				_lastError.Message ="Can not save file cause the Excel._Workbook object is null";
				_lastError.Source ="CyvaNo.Office.ExcelServices.Reports.ReportObjectsManager:Save";
				return false;
			}
			try
			{
				// SaveCopyAs writes a copy and leaves the workbook's own file name and saved state
				// unchanged.
				_xlWB.SaveCopyAs(file);
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
				return false;
			}
			return true;
		}
	}
}
