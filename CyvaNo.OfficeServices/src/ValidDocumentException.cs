using System;
namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// A class that wrap the exception when some Document's
	/// state is invalid
	/// </summary>
	public class ValidDocumentException:System.Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ValidDocumentException()
		{

		}
	}
}
