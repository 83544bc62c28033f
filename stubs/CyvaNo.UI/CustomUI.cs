// Stand-in for the maker's CyvaNo.CustomUI library: the coloured status bar panel, the messenger
// that writes to it and pops the assistant, and the assistant window (TaskbarNotifier).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaNo.CustomUI
{
	public enum MessageType
	{
		Simple
	}

	/// <summary>
	/// A status bar panel with its own colours, for an owner-drawn status bar.
	/// </summary>
	[DesignerCategory("Code")]
	public class StatusBarPanelEx : StatusBarPanel
	{
		private Color _backColor = SystemColors.Control;
		private Color _foreColor = Color.Black;

		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}
	}

	/// <summary>
	/// Puts messages in the main window's status panel and pops the assistant.
	/// </summary>
	public class Messenger
	{
		private StatusBar _statusBar;
		private StatusBarPanel _panel;
		private TaskbarNotifier _notifier;

		public Messenger(StatusBar statusBar, StatusBarPanel panel, TaskbarNotifier notifier)
		{
			_statusBar = statusBar;
			_panel = panel;
			_notifier = notifier;
		}

		/// <summary>
		/// Shows the text in the status panel and paints it at once.
		/// </summary>
		public void Broadcast(string text, MessageType type)
		{
			_panel.Text = text;
			_statusBar.Refresh();
		}

		/// <summary>
		/// Pops the assistant with the title and text: it shows over showMs, stays stayMs and hides
		/// over hideMs.
		/// </summary>
		public void CallAssistant(string title, string text, int showMs, int stayMs, int hideMs)
		{
			_notifier.Show(title, text, showMs, stayMs, hideMs);
		}
	}

	/// <summary>
	/// A small window at the bottom right of the screen that rises, stays and sinks again; it
	/// takes no focus.
	/// </summary>
	[DesignerCategory("Code")]
	public class TaskbarNotifier : Form
	{
		private const int FULL_HEIGHT = 110;
		private Label _title = new Label();
		private Label _text = new Label();
		private Timer _timer = new Timer();
		private DateTime _start;
		private int _showMs;
		private int _stayMs;
		private int _hideMs;

		public TaskbarNotifier()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			BackColor = SystemColors.Info;
			Width = 240;
			_title.Dock = DockStyle.Top;
			_title.Font = new Font(Font, FontStyle.Bold);
			_text.Dock = DockStyle.Fill;
			Controls.Add(_text);
			Controls.Add(_title);
			_timer.Interval = 20;
			_timer.Tick += new EventHandler(OnTick);
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		public void Show(string title, string text, int showMs, int stayMs, int hideMs)
		{
			_title.Text = title;
			_text.Text = text;
			_showMs = showMs;
			_stayMs = stayMs;
			_hideMs = hideMs;
			_start = DateTime.Now;
			SetHeight(0);
			Show();
			_timer.Start();
		}

		private void OnTick(object sender, EventArgs e)
		{
			double ms = (DateTime.Now - _start).TotalMilliseconds;
			if (ms < _showMs)
				SetHeight((int)(FULL_HEIGHT * ms / _showMs));
			else if (ms < _showMs + _stayMs)
				SetHeight(FULL_HEIGHT);
			else if (ms < _showMs + _stayMs + _hideMs)
				SetHeight((int)(FULL_HEIGHT * (_showMs + _stayMs + _hideMs - ms) / _hideMs));
			else
			{
				_timer.Stop();
				Hide();
			}
		}

		private void SetHeight(int height)
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			Bounds = new Rectangle(area.Right - Width, area.Bottom - height, Width, Math.Max(height, 1));
		}
	}
}
