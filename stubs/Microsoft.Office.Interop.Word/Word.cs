// Stand-in for Microsoft.Office.Interop.Word (Word is a host program that this machine lacks).
// A document is a UTF-8 text file: Open reads it, the selection and Find work on its text, Save,
// SaveAs and Close with saveChanges write it back.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Unlike Word, documents here are plain UTF-8 text files: Open reads the whole file as one
	/// string, the selection and Find work on that string, and Save writes it back. Window, command
	/// bar and display settings are only stored and change nothing.
	/// </summary>
	public enum WdWindowState { wdWindowStateNormal = 0, wdWindowStateMaximize = 1, wdWindowStateMinimize = 2 }
	public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }
	public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }

	public interface _Application
	{
		Documents Documents { get; }
		Document ActiveDocument { get; }
		Window ActiveWindow { get; }
		Selection Selection { get; }
		CommandBars CommandBars { get; }
		bool Visible { get; set; }
		WdWindowState WindowState { get; set; }
		void Activate();
		void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument);
	}

	public interface Application : _Application
	{
	}

	/// <summary>
	/// One Word instance: its documents, the active one and the selection over its text.
	/// </summary>
	public class ApplicationClass : Application
	{
		private Documents _documents;
		private Window _window;
		private Selection _selection;
		private CommandBars _commandBars = new CommandBars();
		private bool _visible;
		private WdWindowState _windowState;
		internal DocumentClass _active;

		public ApplicationClass()
		{
			_documents = new Documents(this);
			_window = new Window(this);
			_selection = new Selection(this);
		}

		public Documents Documents { get { return _documents; } }
		public Document ActiveDocument
		{
			get
			{
				if (_active == null)
					throw new COMException("没有打开的文档");
				return _active;
			}
		}
		public Window ActiveWindow { get { return _window; } }
		public Selection Selection { get { return _selection; } }
		public CommandBars CommandBars { get { return _commandBars; } }
		public bool Visible { get { return _visible; } set { _visible = value; } }
		public WdWindowState WindowState { get { return _windowState; } set { _windowState = value; } }

		/// <summary>
		/// Does nothing in this stub, whereas Word brings its window to the front.
		/// </summary>
		public void Activate()
		{
		}

		public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
		{
			foreach (DocumentClass doc in new ArrayList(_documents._list))
				doc.Close(ref saveChanges, ref originalFormat, ref routeDocument);
		}

		internal void Activate(DocumentClass doc)
		{
			_active = doc;
			_selection.SetRange(0, 0);
		}

		internal void Remove(DocumentClass doc)
		{
			_documents._list.Remove(doc);
			if (_active == doc)
				_active = _documents._list.Count > 0 ? (DocumentClass)_documents._list[_documents._list.Count - 1] : null;
		}
	}

	public class Documents : IEnumerable
	{
		private ApplicationClass _app;
		internal ArrayList _list = new ArrayList();
		private int _added;

		internal Documents(ApplicationClass app)
		{
			_app = app;
		}

		/// <summary>
		/// Opens the file (the first argument); the third says read-only.
		/// </summary>
		public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly,
			ref object addToRecentFiles, ref object passwordDocument, ref object passwordTemplate,
			ref object revert, ref object writePasswordDocument, ref object writePasswordTemplate,
			ref object format, ref object encoding, ref object visible)
		{
			string path = (string)fileName;
			string text = File.ReadAllText(path, Encoding.UTF8);
			DocumentClass doc = new DocumentClass(_app, path, text, readOnly is bool && (bool)readOnly);
			_list.Add(doc);
			_app.Activate(doc);
			return doc;
		}

		/// <summary>
		/// A new empty document, not yet on disc.
		/// </summary>
		public Document Add(ref object template, ref object newTemplate, ref object documentType, ref object visible)
		{
			_added++;
			DocumentClass doc = new DocumentClass(_app, null, "", false);
			doc._name = "文档" + _added;
			_list.Add(doc);
			_app.Activate(doc);
			return doc;
		}

		public IEnumerator GetEnumerator()
		{
			return new ArrayList(_list).GetEnumerator();
		}
	}

	public interface _Document
	{
		string Name { get; }
		Application Application { get; }
		void Select();
		void Save();
		void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
			ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended,
			ref object embedTrueTypeFonts, ref object saveNativePictureFormat, ref object saveFormsData,
			ref object saveAsAOCELetter);
		void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument);
	}

	public interface Document : _Document
	{
	}

	public class DocumentClass : Document
	{
		private ApplicationClass _app;
		private string _path;
		private bool _readOnly;
		internal string _name;
		internal string _text;

		internal DocumentClass(ApplicationClass app, string path, string text, bool readOnly)
		{
			_app = app;
			_path = path;
			_text = text;
			_readOnly = readOnly;
			if (path != null)
				_name = Path.GetFileName(path);
		}

		public string Name { get { return _name; } }
		public Application Application { get { return _app; } }

		/// <summary>
		/// Makes this the active document, so the selection works on its text.
		/// </summary>
		public void Select()
		{
			_app.Activate(this);
		}

		public void Save()
		{
			// A document that was never saved throws here, whereas Word opens its Save As dialog.
			if (_path == null || _readOnly)
				throw new COMException("文档 " + _name + " 不能保存");
			File.WriteAllText(_path, _text, Encoding.UTF8);
		}

		public void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
			ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended,
			ref object embedTrueTypeFonts, ref object saveNativePictureFormat, ref object saveFormsData,
			ref object saveAsAOCELetter)
		{
			_path = (string)fileName;
			_name = Path.GetFileName(_path);
			_readOnly = false;
			Save();
		}

		/// <summary>
		/// Writes the text back when saveChanges is true, then closes the document.
		/// </summary>
		public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
		{
			if (saveChanges is bool && (bool)saveChanges)
				Save();
			_app.Remove(this);
		}
	}

	public class Window
	{
		private ApplicationClass _app;

		internal Window(ApplicationClass app)
		{
			_app = app;
		}

		public bool DisplayVerticalScrollBar { get; set; }
		public bool DisplayHorizontalScrollBar { get; set; }
		public bool DisplayRulers { get; set; }
		public Application Application { get { return _app; } }
	}

	/// <summary>
	/// Word's command bars, numbered from 1.
	/// </summary>
	public class CommandBars
	{
		/// <summary>
		/// Always three bars in this stub, unlike Word, which has many built-in command bars.
		/// </summary>
		private CommandBar[] _bars = { new CommandBar(), new CommandBar(), new CommandBar() };

		public int Count { get { return _bars.Length; } }

		public CommandBar this[int index]
		{
			get { return _bars[index - 1]; }
		}
	}

	public class CommandBar
	{
		private bool _enabled = true;
		private bool _visible = true;

		public bool Enabled { get { return _enabled; } set { _enabled = value; } }
		public bool Visible { get { return _visible; } set { _visible = value; } }
	}

	/// <summary>
	/// A range [Start, End) of the active document's text.
	/// </summary>
	public class Selection
	{
		private ApplicationClass _app;
		private int _start;
		private int _end;
		private Find _find;

		internal Selection(ApplicationClass app)
		{
			_app = app;
			_find = new Find(app);
		}

		private string DocumentText
		{
			get { return ((DocumentClass)_app.ActiveDocument)._text; }
		}

		public void WholeStory()
		{
			SetRange(0, DocumentText.Length);
		}

		public Characters Characters
		{
			get { return new Characters(_end - _start); }
		}

		/// <summary>
		/// Both ends are clamped to the text.
		/// </summary>
		public void SetRange(int start, int end)
		{
			int length = _app._active == null ? 0 : _app._active._text.Length;
			_start = Math.Max(0, Math.Min(start, length));
			_end = Math.Max(_start, Math.Min(end, length));
		}

		public string Text
		{
			get { return DocumentText.Substring(_start, _end - _start); }
		}

		public void Copy()
		{
			System.Windows.Forms.Clipboard.SetText(Text);
		}

		public Find Find { get { return _find; } }
	}

	public class Characters
	{
		private int _count;

		internal Characters(int count)
		{
			_count = count;
		}

		public int Count { get { return _count; } }
	}

	public class Replacement
	{
		public string Text { get; set; }
	}

	public class Find
	{
		private ApplicationClass _app;
		private Replacement _replacement = new Replacement();

		internal Find(ApplicationClass app)
		{
			_app = app;
		}

		public string Text { get; set; }
		public Replacement Replacement { get { return _replacement; } }
		public bool Forward { get; set; }
		public WdFindWrap Wrap { get; set; }
		public bool Format { get; set; }
		public bool MatchCase { get; set; }
		public bool MatchWholeWord { get; set; }
		public bool MatchWildcards { get; set; }
		public bool MatchSoundsLike { get; set; }
		public bool MatchAllWordForms { get; set; }

		/// <summary>
		/// Finds Text in the active document, as MatchCase and MatchWholeWord say; with the
		/// eleventh argument wdReplaceAll every match is replaced by Replacement.Text.
		/// </summary>
		public bool Execute(ref object findText, ref object matchCase, ref object matchWholeWord,
			ref object matchWildcards, ref object matchSoundsLike, ref object matchAllWordForms,
			ref object forward, ref object wrap, ref object format, ref object replaceWith,
			ref object replace, ref object matchKashida, ref object matchDiacritics,
			ref object matchAlefHamza, ref object matchControl)
		{
			// Unlike Word, this stub ignores the findText, matchCase and other arguments and uses
			// the Text, MatchCase and MatchWholeWord properties. It always searches from the top
			// of the document rather than from the selection, and it treats Text literally even
			// when MatchWildcards is set.
			DocumentClass doc = (DocumentClass)_app.ActiveDocument;
			if (string.IsNullOrEmpty(Text))
				return false;
			string pattern = Regex.Escape(Text);
			if (MatchWholeWord)
				pattern = @"(?<![\p{L}\p{N}_])" + pattern + @"(?![\p{L}\p{N}_])";
			Regex regex = new Regex(pattern, MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
			Match match = regex.Match(doc._text);
			if (!match.Success)
				return false;
			if (replace is WdReplace && (WdReplace)replace == WdReplace.wdReplaceAll)
			{
				string replacement = Replacement.Text ?? "";
				doc._text = regex.Replace(doc._text, delegate(Match m) { return replacement; });
			}
			else
			{
				_app.Selection.SetRange(match.Index, match.Index + match.Length);
			}
			return true;
		}
	}
}
