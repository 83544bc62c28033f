using System;
using System.Data;
using System.Runtime.InteropServices;
using Excel=Microsoft.Office.Interop.Excel;

namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// A class karnal for handling the Excel file operations
	/// </summary>
	public class BasicServices
	{
		/// <summary>
		/// Last Error be hold
		/// </summary>
		protected ErrorObject _lastError = new ErrorObject();
		/// <summary>
		/// Constructor
		/// </summary>
		public BasicServices()
		{
		}
		/// <summary>
		/// Get last error
		/// </summary>
		/// <returns></returns>
		public ErrorObject GetLastError()
		{
			return _lastError;
		}
		/// <summary>
		/// A virtual function for writing data to the special sheet
		/// </summary>
		/// <param name="sheet"></param>
		/// <param name="data"></param>
		/// <param name="startX"></param>
		/// <param name="startY"></param>
		/// <param name="xStep"></param>
		/// <param name="yStep"></param>
		/// <returns></returns>
		protected bool WriteDataToSheet(Excel._Worksheet sheet,DataTable data,
			int startX,int startY,int xStep,int yStep)
		{
			// Only null inputs stop the write; a failing cell is recorded and skipped, and the
			// method then returns false.
			if(sheet==null ||data==null)
			{
				_lastError.Reset ();
				_lastError.Message="The target worksheet or the source data is null";
				_lastError.Source="CyvaNo.Office.ExcelServices.BasicSevices :: WriteDataToSheet";
				return false;
			}

			int currentX=startX;
			int currentY=startY;
			bool result=true;

			// Every column of each row is written, in column order, starting at startY.
			int maxY=data.Columns.Count;
			foreach(DataRow dr in data.Rows)
			{
				// Each row starts again at the first target column, so all rows line up under the
				// same columns.
				currentY=startY;
				for(int j=0;j<maxY;j++)
				{
					try
					{
						
						// Cells are indexed from 1 in Excel, so an index of 0 fails and the
						// failure is recorded.
						sheet.Cells[currentX , currentY] = dr[j];
					}
					catch(Exception e)
					{
						_lastError.Reset ();
						_lastError.FromExcetion (e);
						Console.WriteLine(e.Message);
						result=false;
					}
					//change the current Y position	
					currentY += yStep+1;
				}
				// Rows follow the same rule, so an xStep of 0 puts the data rows in consecutive
				// sheet rows.
				currentX+=(xStep+1);
			}
			return result;
		}
		/// <summary>
		/// 在堆栈中创建一个Excel实例
		/// Create an Excel instance in stack
		/// </summary>
		/// <returns></returns>
		protected Excel._Application CreateInstance()
		{
			// Returns null when Excel cannot be started; the exception is kept in the last error
			// rather than thrown.
			Excel._Application xlApp=null;
			try
			{
				// In current Excel Interop namespace.Excel._Application's
				// Implement is super-class to ApplicationClass. That means 
				// we could assign the _Application object with a 
				// ApplicationClass desendant object.That action will create a Excel Dynamic-link
				// Instance on the Process stack
                xlApp=new Excel.ApplicationClass();
			}
			catch(Exception e)
			{
				// Wrap the information and suediment into error object
				// The Programmer may get the error information by
				// visiting
				// Function ApplicationClass GetLastError();
				_lastError.Reset();
				_lastError.FromExcetion(e);
			}

			return xlApp;
		}
		/// <summary>
		/// 释放COM 对象
		/// </summary>
		/// <param name="o"></param>
		protected void ReleaseComObject(object o)
		{
			try
			{
				// Failures are swallowed so that releasing an object that is already released or
				// not a COM object does not throw.
				Marshal.ReleaseComObject(o);
			}
			catch
			{
			}
			// This clears only the local parameter; the caller's reference is unchanged and has to
			// be nulled by the caller.
			o=null;
		}
		/// <summary>
		/// Using the param ExcelInformation(.net user-defined structure
		/// ) mark the Excel as installed on the system.
		/// </summary>
		/// <param name="ei"></param>
		/// <returns>True is everything is ok , otherwise False</returns>
		public bool GetExcelInformation(ref ExcelInformation ei)
		{
			// Sets only IsInstalled and always reports success; Version is left as it was passed
			// in.
			ei.IsInstalled=true;
			return true;
		}
	}
}
