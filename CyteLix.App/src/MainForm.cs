/*
 * Serves as the application's main window: the designer code lays out a left panel, a splitter, a
 * filling main panel and an owner-drawn status bar, and the constructor then creates a
 * CommandManager and WindowManager for this form and adds their bars. PreLoad does its work on the
 * first call only: it checks a key file on disk and, on failure, binds the HelpRegister command to
 * a HelpRegisterCommand. On closing, FileCloseCommand runs if a project is open, and the
 * workspace's word sheet is disposed unless the close was cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CyteLix.Objects;
using CyteLix.Services;
using CyvaNo.CustomUI;
using CyvaNo.Command;

namespace CyteLix.App
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBar statusBar;
		private CyvaNo.CustomUI.StatusBarPanelEx sbpCurrentTip;
		private CyvaNo.CustomUI.StatusBarPanelEx sbpReserved;
		private System.Windows.Forms.Splitter leftSplitter;
		private System.ComponentModel.Container components = null;
		private Messenger _messenger = null;
		private TaskbarNotifier _notifier = null;

		/// <summary>
		/// Set by PreLoad, so the key check happens at most once per form.
		/// </summary>
		private bool _loaded = false;
		/// <summary>
		/// Null means no project is open; the Closing handler tests it to decide whether to run the
		/// close command.
		/// </summary>
		private Project _theProject = null;
		private CommandManager _commandManager;
		private WindowManager _windowManager;

		public MainForm(string[] args) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent ();

			// Runs after InitializeComponent, so the designer's panels and status bar already
			// exist when both managers receive this form.
			InternalConstruct (args);
		}

		private void InternalConstruct(string[] args)
		{
			_loaded = false;
			_theProject = null;
			_commandManager = new CommandManager (this);
			_windowManager = new WindowManager (this);

			this.Controls.Add ( _commandManager.StandardBar );
			this.Controls.Add ( _commandManager.MenuBar );

			CreateMessenger ();
		}

		public Messenger GetMessenger()
		{
			// Returns the field as it stands; it stays null unless something assigns it.
			return _messenger;
		}

		public bool ValidateKey()
		{
			// Joins the application root and the configured key file name with a backslash.
			string _strFilePath = CyvaNo.SystemTracer.TracerConfiguration.AppRoot + "\\" + AppConfiguration.KeyFile;

			// A missing file returns false without touching any attributes.
			if ( !File.Exists ( _strFilePath ) )
				return false;

			// The original attributes are kept so they can be restored after the read. Whatever
			// state the file started in, it is left read-only afterwards.
			FileAttributes attr = File.GetAttributes ( _strFilePath );
			if ( (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
			{
				File.SetAttributes ( _strFilePath , attr & (~FileAttributes.ReadOnly) );
			}
			
			StreamReader sr = new StreamReader( _strFilePath );
			// The whole file content, unchanged, is the key handed to IsValidKey.
			string strKey = sr.ReadToEnd ();

			CyvaNo.Security.Register.Client.ClientRegisterService svc = new CyvaNo.Security.Register.Client.ClientRegisterService();
			// The three slices passed to IsValidKey are characters 0-2, 3-5 and 6-8 of this
			// formatted value, so it must be at least nine characters long.
			string strAppCode = Math.Tanh( (double)(AppConfiguration.AppNumber + 1) ).ToString();
			bool bRet = svc.IsValidKey( strKey , 
									strAppCode.Substring(0,3),
									strAppCode.Substring(3,3),
									strAppCode.Substring(6,3)  );

			sr.Close();
			// Read-only is set back only after the reader is closed.
			File.SetAttributes( _strFilePath , attr | FileAttributes.ReadOnly );

			return bRet;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Property
		public CyteLix.Objects.Project TheProject 
		{
			get { return this._theProject; }
			set {this._theProject = value; }
		}

		public CommandManager CommandManager 
		{
			get { return this._commandManager; }
		}

		public WindowManager WindowManager 
		{
			get { return this._windowManager; }
		}


		private System.Windows.Forms.Panel panelLeftContainer;
		public System.Windows.Forms.Panel LeftContainer
		{
			get { return panelLeftContainer; }
		}

		private System.Windows.Forms.Panel panelMainContainer;
		public System.Windows.Forms.Panel MainContainer
		{
			get { return panelMainContainer; }
		}
		#endregion


		public void PreLoad()
		{
			// Runs only once. Later calls return without checking the key again.
			if ( _loaded )
				return ;

			if ( !ValidateKey() )
			{
				// An invalid or missing key file swaps in the registration command. A valid key
				// leaves the HelpRegister command as it was.
				_commandManager.HelpRegister.Command = new HelpRegisterCommand( this );
			}
			// Set whatever the key result, so a failed check is not repeated on later calls
			// either.
			_loaded = true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.sbpCurrentTip = new CyvaNo.CustomUI.StatusBarPanelEx();
			this.sbpReserved = new CyvaNo.CustomUI.StatusBarPanelEx();
			this.panelLeftContainer = new System.Windows.Forms.Panel();
			this.leftSplitter = new System.Windows.Forms.Splitter();
			this.panelMainContainer = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.sbpCurrentTip)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpReserved)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 527);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.sbpCurrentTip,
																						  this.sbpReserved});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(736, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 7;
			this.statusBar.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.statusBar_DrawItem);
			// 
			// sbpCurrentTip
			// 
			this.sbpCurrentTip.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sbpCurrentTip.BackColor = System.Drawing.SystemColors.Control;
			this.sbpCurrentTip.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.sbpCurrentTip.ForeColor = System.Drawing.Color.Black;
			this.sbpCurrentTip.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.sbpCurrentTip.Width = 536;
			// 
			// sbpReserved
			// 
			this.sbpReserved.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbpReserved.BackColor = System.Drawing.SystemColors.Control;
			this.sbpReserved.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.sbpReserved.ForeColor = System.Drawing.Color.Black;
			this.sbpReserved.MinWidth = 200;
			this.sbpReserved.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.sbpReserved.Width = 200;
			// 
			// panelLeftContainer
			// 
			this.panelLeftContainer.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeftContainer.DockPadding.Left = 2;
			this.panelLeftContainer.Location = new System.Drawing.Point(0, 0);
			this.panelLeftContainer.Name = "panelLeftContainer";
			this.panelLeftContainer.Size = new System.Drawing.Size(240, 527);
			this.panelLeftContainer.TabIndex = 8;
			// 
			// leftSplitter
			// 
			this.leftSplitter.Location = new System.Drawing.Point(240, 0);
			this.leftSplitter.Name = "leftSplitter";
			this.leftSplitter.Size = new System.Drawing.Size(4, 527);
			this.leftSplitter.TabIndex = 9;
			this.leftSplitter.TabStop = false;
			// 
			// panelMainContainer
			// 
			this.panelMainContainer.BackColor = System.Drawing.SystemColors.Control;
			this.panelMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMainContainer.DockPadding.Right = 2;
			this.panelMainContainer.Location = new System.Drawing.Point(244, 0);
			this.panelMainContainer.Name = "panelMainContainer";
			this.panelMainContainer.Size = new System.Drawing.Size(492, 527);
			this.panelMainContainer.TabIndex = 10;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(736, 549);
			this.Controls.Add(this.panelMainContainer);
			this.Controls.Add(this.leftSplitter);
			this.Controls.Add(this.panelLeftContainer);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "星河标书制作系统[建筑版] v1.7";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.sbpCurrentTip)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpReserved)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fires for each panel whose Style is OwnerDraw, which InitializeComponent sets on both
		/// panels.
		/// </summary>
		private void statusBar_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			Graphics g = sbdevent.Graphics;
			Rectangle r = sbdevent.Bounds;
			
			// Only StatusBarPanelEx panels are painted. Any other owner-drawn panel is left blank.
			CyvaNo.CustomUI.StatusBarPanelEx panel = sbdevent.Panel as CyvaNo.CustomUI.StatusBarPanelEx;
			// Text sits 5 pixels right of and 3 pixels below the panel's corner. For bounds
			// starting at (200, 2), it is drawn at (205, 5).
			int xIndent = r.X+ 5;
			int yIndent = r.Y + 3;
			if (panel != null)
			{
				// Paints in three layers: background fill, a gray one-pixel border over the full
				// bounds, then the text. Both brushes are created and disposed on every paint.
				SolidBrush backBrush = new SolidBrush(panel.BackColor), foreBrush = new SolidBrush(panel.ForeColor);
				g.FillRectangle(backBrush,sbdevent.Bounds);
				ControlPaint.DrawBorder(g,r,Color.Gray, ButtonBorderStyle.Solid);
				g.DrawString(panel.Text, sbdevent.Font, foreBrush,xIndent,yIndent);	
				backBrush.Dispose();
				foreBrush.Dispose();
			}
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The close command runs only when a project is open. The word sheet is disposed
			// only when the close goes on.
			if ( this._theProject != null )
			{
				// The command gets the same CancelEventArgs, so the Cancel test below sees
				// whatever it leaves there.
				Command command = new FileCloseCommand ( this , e );
				command.Execute ();
			}

			// With no project open, nothing in this handler sets Cancel, so the sheet is disposed.
			if ( !e.Cancel )
				this._windowManager.Workspace.WordSheet.Dispose ();
		}
	}
}
