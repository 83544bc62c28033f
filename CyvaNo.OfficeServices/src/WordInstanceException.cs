using System;
namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// Summary description for WordInstanceException.
	/// </summary>
	public class WordInstanceException:Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public WordInstanceException()
		{

		}
	}
}
