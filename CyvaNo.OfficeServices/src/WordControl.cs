using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CyvaNo.SystemTracer;
using Word = Microsoft.Office.Interop.Word;


namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// Provied the Word control's management information
	/// for configure the automational taskes
	/// </summary>
	public class WordControl : System.Windows.Forms.UserControl
	{
		//********************************
		//*
		//* Value of the enumerplation
		//*
		//********************************
		private const int SWP_DRAWFRAME = 0x0020;
		/// <summary>
		/// These flags are declared here but not used in this file.
		/// </summary>
		private const int SWP_NOMOVE = 0x0002;
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOZORDER = 0x0004;

		//********************************
		//*
		//* Windows' APIs
		//*
		//********************************
		[DllImport("user32.dll")]
		public static extern int FindWindow(string strclassName, string strWindowName);
		[DllImport("user32.dll")]
		private static extern Int32 SetParent(Int32 hWndChild, Int32 hWndNewParent);
		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(Int32 hWnd, Int32 hWndInsertAfter,
			Int32 X, Int32 Y, Int32 cx, Int32 cy, UInt32 uFlags);
		[DllImport("user32.dll")]
		private static extern bool MoveWindow(Int32 Wnd, Int32 X, Int32 Y,
			Int32 Width, Int32 Height, bool Repaint);

		[DllImport("user32.dll")]
		public static extern Int32 GetWindowRect(Int32 hwnd, ref RECT rc);

		/// <summary>
		// PostMessage enables an application to post a message in the message queue of another thread,
		// and returns without waiting for the thread to process the message. 
		// To universally post a message to an application, specify HWND_BROADCAST for the Hwnd parameter.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr PostMessage(Int32 hWnd, Int32 msg, Int32 wParam, Int32 lParam);
		/// <summary>
		///  //SendMessage synchronizes the sender thread with the other process. That is, 
		// the function sends the message and waits for the called function to return 
		// before it retrieves any messages that may be sent to it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(Int32 hWnd, Int32 msg, Int32 wParam, Int32 lParam);


		//********************************
		//*
		//* Windows' structures
		//*
		//********************************
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}
		/// <summary>
		/// Word window class name
		/// </summary>
		private const string WORD_WINDOW_CLASS_NAME = "Opusapp";
		/// <summary>
		/// Structure of ApplicationClass value
		/// </summary>
		private static Word.ApplicationClass _app = null;
		/// <summary>
		/// A place holder for storing the word window's handle
		/// </summary>
		public static int wordWnd = 0;
		/// <summary>
		/// A place holder for storing the information about the
		/// current operatioin whether is a intern-operatiom,if true we will
		/// assume that the operation of any document's CLOSE operation was not
		/// assumed by real user
		/// </summary>
		private static bool IsInnerOperation=false;
		//********************************
		//*
		//* Word Information
		//*
		//********************************
		/// <summary>
		/// A place holder for storing the current document had been
		/// loaded
		/// </summary>
		private Word.Document _document;
		//********************************
		//*
		//* Windows Information
		//*
		//********************************
		/// <summary>
		/// The control's X coordinate
		/// </summary>
		private int _x=0;
		/// <summary>
		/// The control's Y coordinate
		/// </summary>
		private int _y=0;
		/// <summary>
		/// The control's width
		/// </summary>
		private int _width=0;
		/// <summary>
		/// The control's height
		/// </summary>
		private int _height=0;
		//********************************
		//*
		//* Windows Event's delagate
		//*
		//********************************
		/// <summary>
		/// Message types, indicating that word object are destroying
		/// </summary>
		public delegate void ObjectDestroyEventHandler();
		public event ObjectDestroyEventHandler ObjectDestroy;


		/// <summary>
		/// Event handler when Word instance is destroyed
		/// </summary>
		protected void OnDestroy()
		{
			if(ObjectDestroy!=null)
			{
				// A local copy of the delegate is not taken, so a subscriber that detaches on
				// another thread could race with this call.
				ObjectDestroy();
			}
		}
		#region Public Members
		/// <summary>
		/// Last error hold from Word componnet's Word services
		/// </summary>
		protected ErrorObject _lastError=new ErrorObject ();
		/// <summary>
		/// Get the Word account control's X coordinate
		/// </summary>
		public int WordWindow_X
		{
			get
			{
				return _x;
			}
			set
			{
				if(_x!=value)
				{
					_x=value;
					// Setting any placement value repositions the Word window at once.
					OnResize(null,null);
				}
			}
		}
		/// <summary>
		/// Get the Word account control's Y coordinate
		/// </summary>
		public int WordWindow_Y
		{
			get
			{
				return _y;
			}
			set
			{
				if(_y!=value)
				{
					_y=value;
					OnResize(null,null);
				}
			}
		}
		/// <summary>
		/// Get the Word account control's acceptable height
		/// </summary>
		public int WordWindow_HeightIncrement
		{
			// Added to the control's height when Word is sized, so a negative value makes the Word
			// window smaller than the control.
			get
			{
				return _height;
			}
			set
			{
				if(_height!=value)
				{
					_height=value;
					OnResize(null,null);
				}
			}
		}
		/// <summary>
		/// Get the Word account control's acceptable width
		/// </summary>
		public int WordWindow_WidthIncrement
		{
			get
			{
				return _width;
			}
			set
			{
				if(_width!=value)
				{
					_width=value;
					OnResize(null,null);
				}
			}
		}
		#endregion
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Word instance's basic object
		/// </summary>
		private BasicWordServices _bw=new BasicWordServices ();
		public WordControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Get last error object
		/// </summary>
		/// <returns></returns>
		public ErrorObject GetLastError()
		{
			return _lastError;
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
				// Disposing the control releases the shared Word instance as well, which affects
				// every other instance of this control.
				Destroy();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// WordControl
			// 
			this.Name = "WinWordControl";
			this.Size = new System.Drawing.Size(440, 336);
			this.Resize += new System.EventHandler(this.OnResize);

		}
		#endregion
		/// <summary>
		/// Create a new ApplicationClass object
		/// </summary>
		public void Create()
		{
			// Release the stored instance 
			// in the stack to avoid the
			// memory leaking.
			if(_app!=null)
			{
				// Quit and relase the Word instance
				object o=Type.Missing;
				_app.Quit (ref o,ref o,ref o);
				_bw.ReleaseComObject (_app );
				_app=null;
			}
			// Reset the Word process's handle
			// to free stored information into
			// current control's words attribute
			wordWnd=0;
			// Create a new instance
			_app=new Word.ApplicationClass ();
		}
		/// <summary>
		/// Get the ApplicationClass object's reference
		/// </summary>
		/// <returns></returns>
		public Word.ApplicationClass GetInstance()
		{
			return _app;
		}
		public void Destroy()
		{
			try
			{
				// This flag is never cleared here, so after Destroy the document event handlers
				// stay inactive.
				IsInnerOperation=true;
				OnDestroy ();
				if(_app!=null)
				{
					// Word quits, which closes the loaded document, before the reference is released.
					object o=Type.Missing;
					_app.Quit (ref o,ref o,ref o);
					_bw.ReleaseComObject (_app);
					_app=null;
					_document=null;
				}
			}
			catch
			{
			}
		}
		private void OnClose(Word.Document doc,ref bool cancel)
		{
			// A close started by the user drops the window handle, so later resizes do nothing.
			if(IsInnerOperation==false)
				wordWnd=0;
		}
		/// <summary>
		/// Close a document that was opened outside of the
		/// control's own operations
		/// </summary>
		/// <param name="doc"></param>
		private void OnOpenDoc(Word.Document doc)
		{
			// Documents the user opens directly in the embedded Word are closed straight away
			// without saving, so only documents loaded by this control stay open.
			if(IsInnerOperation==false)
				_bw.CloseDocument(doc,false);
		}
		/// <summary>
		/// Close a document that was created outside of the
		/// control's own operations
		/// </summary>
		/// <param name="doc"></param>
		private void OnNewDoc(Word.Document doc)
		{
			if(IsInnerOperation==false)
				_bw.CloseDocument(doc,false);
		}
		private void OnQuit()
		{
			Destroy();
		}
		public bool Available()
		{
			return _app!=null;
		}
		public bool LoadDocument(string fileName,bool saveBeforeChanges)
		{
			if(_app==null)
				return false;
			IsInnerOperation=true;
			//
			// Close the current instance
			//
			if(_document!=null)
			{
				try
				{
					// A failed close is ignored, and the next open replaces the reference.
					_bw.CloseDocument (_document,saveBeforeChanges);
				}
				catch
				{					
				}
			}
			//
			// Now create a new document instance into
			// the control
			//
			try
			{
				if(_app==null)
					throw new WordInstanceException ();
				if(_app.Documents ==null)
					throw new DocumentInstanceException();
				if(_app !=null && _app.Documents!=null)
				{
					_document =_bw.OpenDocument(_app,fileName,false) as Word.Document ;
				}
				// A failure in this block is recorded, and the method returns false when no document
				// was loaded.
				if(_document ==null)
					throw new ValidDocumentException ();
				//
				// Open the windows attribute
				//
				_app.Activate();
				_app.ActiveWindow.DisplayVerticalScrollBar=true;
				_app.ActiveWindow.DisplayHorizontalScrollBar=true;
				_app.ActiveWindow.DisplayRulers =false;
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
			}
			IsInnerOperation=false;
			return _document!=null;
		}
		public bool CloseDocument(bool saveChanges)
		{
			//
			// Close the current instance
			//
			if(_document==null)
				return false;

			// Marks the close as internal so that the close handler keeps the window handle.
			IsInnerOperation=true;
			bool retVal= _bw.CloseDocument (_document,saveChanges);
			if(retVal )
			{
				// The reference is kept on failure so that the close can be tried again.
				_document=null;
			}
			IsInnerOperation=false;
			return retVal;
		}
		/// <summary>
		/// Position of the string in the loaded document, -1 if it is not there
		/// </summary>
		public int FindString(string s)
		{
			return _bw.FindString (_app,s,0);
		}
		/// <summary>
		/// Replace every match in the loaded document
		/// </summary>
		public bool ReplaceDocumentText(string search,string replaceMent,bool matchCase,bool matchWholeWord)
		{
			if(_document==null)
				return false;
			return _bw.Replace (_app,search,replaceMent,matchCase,matchWholeWord);
		}
		/// <summary>
		/// The texts between the marks in the loaded document, each once, in the
		/// order they are first found
		/// </summary>
		public System.Collections.ArrayList GetDocumentTexts(string startMark,string endMark)
		{
			System.Collections.ArrayList list =new System.Collections.ArrayList ();
			if(_document==null)
				return list;
			_document.Select ();
			_bw.AddInformationFields (_app,startMark,endMark,list);
			return list;
		}
		public void RestoreWordCommandBars()
		{
			try
			{
				int number=_app.ActiveWindow.Application.CommandBars.Count;
				// The collection's items are numbered from 1.
				for(int i=1;i<=number;i++)
				{
					try
					{
						_app.ActiveWindow.Application.CommandBars[i].Enabled=true;
					}
					catch
					{
					
					}
				}
			}
			catch
			{
			}
		}
		public void HideWordCommandBars()
		{
			try
			{
				_app.Activate();
				int number=_app.ActiveWindow.Application.CommandBars.Count;
				for(int i=1;i<=number;i++)
				{
					try
					{
						_app.ActiveWindow.Application.CommandBars[i].Visible =false;
					}
					catch
					{
						
					}
				}
			}
			catch
			{
			}		
		}
		private void OnResize(object sender, System.EventArgs e)
		{
			// Width and height add the increments to the control's size; for example a control 440
			// wide with a width increment of 20 gives a window 460 wide.
			MoveWindow(wordWnd ,_x, _y, this.Width+_width, this.Height+_height, true);
		}
	}
}
