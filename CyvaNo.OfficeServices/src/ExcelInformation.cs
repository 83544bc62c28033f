using System;
using System.Runtime.InteropServices;

namespace CyvaNo.OfficeServices
{

	/// <summary>
	/// ExcelInformation
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ExcelInformation
	{
		///<summary>
		///True if there is at least one version
		/// of Excel installed on the user's system.
		///</summary>
		public bool IsInstalled;
		///<summary>
		///The file version string of the primary Excel
		///DLL — Excel9.olb or Excel8.olb or Excel7.olb.
		///</summary>
		///<example>"9.0.0.3416"
		///</example>
		public string Version;

	}

}
