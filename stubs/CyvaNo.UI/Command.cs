// Stand-in for the maker's CyvaNo.Command library (commands, commanders, command bars and menus),
// on Windows Forms' ToolStrip and ContextMenuStrip.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaNo.Command
{
	/// <summary>
	/// What a commander runs when it is clicked or its shortcut is pressed.
	/// </summary>
	public abstract class Command : Component
	{
		public abstract void Execute();
	}

	/// <summary>
	/// Image and text of a bar's buttons: Image shows the image, Text the image and the text.
	/// </summary>
	public enum CommanderLook
	{
		Image,
		Text
	}

	public enum CommandBarStyle
	{
		Transparent,
		Binary
	}

	/// <summary>
	/// A menu entry or bar button. The text "-" makes a separator; one that holds commanders opens
	/// them in a drop-down. It is grey while it has neither a command nor commanders.
	/// </summary>
	public class Commander
	{
		private string _text;
		private ImageList _images;
		private int _imageIndex;
		private Shortcut _shortcut;
		private string _description;
		private Command _command;
		private bool _enabled = true;
		private bool _checked;
		private CommanderCollection _commanders = new CommanderCollection();

		/// <summary>
		/// Raised when the command, Enabled or Checked change, so the items that show this
		/// commander follow.
		/// </summary>
		internal event EventHandler Changed;

		public Commander(string text) : this(text, null, -1, Shortcut.None)
		{
		}

		public Commander(string text, ImageList images, int imageIndex, Shortcut shortcut)
		{
			_text = text;
			_images = images;
			_imageIndex = imageIndex;
			_shortcut = shortcut;
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public Command Command
		{
			get { return _command; }
			set { _command = value; OnChanged(); }
		}

		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; OnChanged(); }
		}

		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; OnChanged(); }
		}

		public CommanderCollection Commanders
		{
			get { return _commanders; }
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// The item that shows this commander: a button on a bar, a menu item in a drop-down.
		/// Items that follow the commander's later changes are bound to it until disposed.
		/// </summary>
		internal ToolStripItem CreateItem(bool onBar, CommanderLook look, bool showShortcut, bool follow)
		{
			if (_text == "-")
				return new ToolStripSeparator();

			ToolStripItem item;
			if (onBar && _commanders.Count == 0)
			{
				item = new ToolStripButton(_text);
				item.DisplayStyle = look == CommanderLook.Text ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
			}
			else
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem(_text);
				if (!onBar && _shortcut != Shortcut.None)
				{
					menuItem.ShortcutKeys = (Keys)_shortcut;
					menuItem.ShowShortcutKeys = showShortcut;
				}
				foreach (Commander child in _commanders)
					menuItem.DropDownItems.Add(child.CreateItem(false, look, showShortcut, follow));
				item = menuItem;
			}
			if (_images != null && _imageIndex >= 0 && _imageIndex < _images.Images.Count)
				item.Image = _images.Images[_imageIndex];
			item.ToolTipText = _description;
			item.Click += delegate
			{
				if (_command != null && _commanders.Count == 0)
					_command.Execute();
			};
			EventHandler update = delegate
			{
				item.Enabled = _enabled && (_command != null || _commanders.Count > 0);
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null)
					menuItem.Checked = _checked;
				else
					((ToolStripButton)item).Checked = _checked;
			};
			update(this, EventArgs.Empty);
			if (follow)
			{
				Changed += update;
				item.Disposed += delegate { Changed -= update; };
			}
			return item;
		}
	}

	public class CommanderCollection : CollectionBase
	{
		internal event EventHandler Changed;

		public void AddRange(Commander[] commanders)
		{
			foreach (Commander commander in commanders)
				List.Add(commander);
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A bar of commanders: those holding commanders open drop-downs (a menu bar), the others are
	/// buttons.
	/// </summary>
	[DesignerCategory("Code")]
	public class CommandBar : ToolStrip
	{
		private CommanderCollection _commanders = new CommanderCollection();
		private CommanderLook _commanderLook = CommanderLook.Image;
		private CommandBarStyle _barStyle = CommandBarStyle.Transparent;

		public CommandBar()
		{
			_commanders.Changed += delegate { BuildItems(); };
		}

		public CommanderCollection Commanders
		{
			get { return _commanders; }
		}

		public CommanderLook CommanderLook
		{
			get { return _commanderLook; }
			set { _commanderLook = value; BuildItems(); }
		}

		public bool Wrappable
		{
			get { return LayoutStyle == ToolStripLayoutStyle.Flow; }
			set { LayoutStyle = value ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow; }
		}

		/// <summary>
		/// Binary bars are set off from the window by a lighter background.
		/// </summary>
		public CommandBarStyle BarStyle
		{
			get { return _barStyle; }
			set
			{
				_barStyle = value;
				BackColor = value == CommandBarStyle.Binary ? SystemColors.ControlLightLight : SystemColors.Control;
			}
		}

		public bool ShowToolTips
		{
			get { return ShowItemToolTips; }
			set { ShowItemToolTips = value; }
		}

		public bool ShowGripper
		{
			get { return GripStyle == ToolStripGripStyle.Visible; }
			set { GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden; }
		}

		private void BuildItems()
		{
			while (Items.Count > 0)
				Items[0].Dispose();
			foreach (Commander commander in _commanders)
				Items.Add(commander.CreateItem(true, _commanderLook, true, true));
		}
	}

	/// <summary>
	/// A pop-up menu of commanders, shown where TrackPopupMenu is told.
	/// </summary>
	[DesignerCategory("Code")]
	public class CommandMenu : ContextMenuStrip
	{
		private CommanderCollection _commanders = new CommanderCollection();
		private bool _showShortcut = true;

		public CommanderCollection Commanders
		{
			get { return _commanders; }
		}

		public bool ShowShortcut
		{
			get { return _showShortcut; }
			set { _showShortcut = value; }
		}

		/// <summary>
		/// Pops the menu up at that point of the screen, with the commanders' state of now.
		/// </summary>
		public void TrackPopupMenu(Point point)
		{
			Items.Clear();
			foreach (Commander commander in _commanders)
				Items.Add(commander.CreateItem(false, CommanderLook.Text, _showShortcut, false));
			Show(point);
		}
	}
}

namespace CyvaNo.Command.Controls
{
	/// <summary>
	/// The Net look: professional rendering. The plain look: the system's.
	/// </summary>
	[DesignerCategory("Code")]
	public class NetCommandBar : CommandBar
	{
		public NetCommandBar()
		{
			RenderMode = ToolStripRenderMode.Professional;
		}
	}

	[DesignerCategory("Code")]
	public class PlainCommandBar : CommandBar
	{
		public PlainCommandBar()
		{
			RenderMode = ToolStripRenderMode.System;
		}
	}

	[DesignerCategory("Code")]
	public class NetCommandMenu : CommandMenu
	{
		public NetCommandMenu()
		{
			RenderMode = ToolStripRenderMode.Professional;
		}
	}

	[DesignerCategory("Code")]
	public class PlainCommandMenu : CommandMenu
	{
		public PlainCommandMenu()
		{
			RenderMode = ToolStripRenderMode.System;
		}
	}
}

namespace CyvaNo.Command.Common
{
	public class ResourceHelper
	{
		/// <summary>
		/// The bitmap embedded under that name in the type's assembly, cut into cells of the size
		/// given; the colour of the pixel at transparentPixel is drawn transparent.
		/// </summary>
		public static ImageList LoadBitmapStrip(Type type, string resourceName, Size imageSize, Point transparentPixel)
		{
			ImageList images = new ImageList();
			images.ImageSize = imageSize;
			images.ColorDepth = ColorDepth.Depth24Bit;
			Bitmap strip = new Bitmap(type.Assembly.GetManifestResourceStream(resourceName));
			images.TransparentColor = strip.GetPixel(transparentPixel.X, transparentPixel.Y);
			images.Images.AddStrip(strip);
			return images;
		}
	}
}
