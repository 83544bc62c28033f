// Stand-in for the maker's CyvaNo.Win32 library's HTML Help call (Windows' hhctrl.ocx): a missing
// help file throws; otherwise the file is named on standard output.
using System;
using System.IO;

namespace CyvaNo.Win32.Struct
{
	public struct HH_FTS_QUERY
	{
	}
}

namespace CyvaNo.Win32.API
{
	public class HHCtrl
	{
		public static int HtmlHelp(int hwndCaller, string file, int command, ref CyvaNo.Win32.Struct.HH_FTS_QUERY query)
		{
			if (!File.Exists(file))
				throw new FileNotFoundException("帮助文件不存在", file);
			Console.WriteLine("HtmlHelp: " + file);
			return 0;
		}
	}
}
