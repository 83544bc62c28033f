using System;
using System.IO;

using CyvaNo.SystemTracer;
using CyteLix.Objects;

namespace CyteLix.Services
{
	/// <summary>
	/// Manager Xml File : New/Open/Save
	/// </summary>
	public class XmlFileManager
	{
		/// <summary>
		/// Get a new xml file from templateName(fileName)
		/// </summary>
		/// <param name="templateName"></param>
		/// <returns></returns>
		public XmlFile New(XmlFile file, string templateName)
		{
			// Valid Checking
			TracerAssert.CheckCondition(file != null, "XmlFile instance is required.", 0);
			
			// Process
			try
			{
				// The instance passed in is filled and returned, and AcceptChanges leaves the
				// loaded template with no pending row changes.
				file = this.Open(file, templateName);
				file.AcceptChanges();			
			}
			catch (Exception e)
			{
				// Callers receive a plain Exception carrying only the message text, not the
				// original exception type.
				throw new Exception(e.Message);
			}

			return file;
		}

		/// <summary>
		/// Open a Xml File by file name and return Xml File contains all tables
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public XmlFile Open(XmlFile file, string fileName)
		{
			// Valid Checking
			TracerAssert.CheckCondition(file != null, "XmlFile instance is required.", 0);
			
			// Process
			try
			{
				file.ReadXml(fileName);
				file.AcceptChanges();
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			
			return file;
		}
	
		/// <summary>
		/// Save an existed xmlFile to file system location
		/// </summary>
		/// <param name="file"></param>
		/// <param name="fileName"></param>
		public void Save(XmlFile file, string fileName)
		{
			// Valid Checking
			TracerAssert.CheckCondition(file != null, "XmlFile instance is required.", 0);
			
			// Process
			try
			{
				// Commits pending edits first, so rows marked deleted are dropped from the table
				// and none stay pending once the file is written.
				file.AcceptChanges();
				file.WriteXml(fileName);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}

		public void Delete(string fileName)
		{
			try
			{
				// A missing file is not an error; only failures from the delete itself surface.
				if (File.Exists(fileName)) File.Delete(fileName);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}
	}
}
