/*
 * Memberless exception that WordControl.LoadDocument throws when Word's Documents collection is
 * null.
 */
using System;
namespace CyvaNo.OfficeServices
{
	public class DocumentInstanceException:Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DocumentInstanceException()
		{
		}
	}
}
