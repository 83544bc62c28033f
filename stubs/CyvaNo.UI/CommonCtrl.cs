// Stand-in for the maker's CyvaNo.CommonCtrl library (tab widget, tab sheets, buttons and status
// bar), on Windows Forms' TabControl, TabPage, Button and StatusBar.
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvaNo.CommonCtrl.Controls
{
	/// <summary>
	/// Shows its TabSheets as tabs with their titles and images.
	/// </summary>
	[DesignerCategory("Code")]
	public class TabWidget : TabControl
	{
		public TabPageCollection TabSheets
		{
			get { return TabPages; }
		}
	}

	[DesignerCategory("Code")]
	public class NetTabWidget : TabWidget
	{
	}

	[DesignerCategory("Code")]
	public class TabSheet : TabPage
	{
		public TabSheet(string title, int imageIndex) : base(title)
		{
			ImageIndex = imageIndex;
		}

		/// <summary>
		/// The widget that holds this sheet.
		/// </summary>
		public TabWidget TabWidget
		{
			get { return Parent as TabWidget; }
		}
	}

	[DesignerCategory("Code")]
	public class InertButton : Button
	{
	}

	[DesignerCategory("Code")]
	public class NetInertButton : InertButton
	{
	}

	[DesignerCategory("Code")]
	public class NetStatusBar : StatusBar
	{
	}
}
