using System;
using System.Runtime.InteropServices;
using Word=Microsoft.Office.Interop.Word;
using CyvaNo.SystemTracer;
namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// Summary description for BasicWordServices.
	/// </summary>
	public class BasicWordServices
	{
		protected ErrorObject _lastError=new ErrorObject ();
		public BasicWordServices()
		{
		}
		public ErrorObject GetLastError()
		{
			return _lastError;
		}
		public Word._Application CreateInstance()
		{
			Word._Application app=null;
			try
			{
				// Returns null when Word cannot be started, with the reason kept in the last
				// error.
				app=new Word.ApplicationClass ();
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
			}

			return app;
		}
		public Word._Document OpenDocument(Word._Application app,string fileName,bool readOnly)
		{
			Word._Document doc=null;
			if(app!=null)
			{
				try
				{
					// Set the value of the arguments
					object file=fileName;
					object isReadOnly=readOnly;
					//
					// Set the value of the expected NullValue
					// The call of the arguments will got the false
					// value that can be make the progress of compiler
					// happy without dirty the value of the local variables
					//
					object o =Type.Missing;
					// The third positional argument of Open is ReadOnly; every other argument is
					// left missing.
					doc=app.Documents.Open ( ref file,ref o,ref isReadOnly,ref o,ref o,
							ref o,ref o,ref o,ref o,ref o,ref o,ref o);
				}
				catch(Exception e)
				{
					_lastError.Reset();
					_lastError.FromExcetion (e);
				}
			}
			return doc;
		}
		public bool CloseDocument(Word.Document doc,bool saveChanges)
		{
			try
			{
				object save=saveChanges;
				//
				// Set the value of the expected NullValue
				// The call of the arguments will got the false
				// value that can be make the progress of compiler
				// happy without dirty the value of the local variables
				//
				object o =Type.Missing; 
				// The first argument of Close is SaveChanges; the rest take Word's defaults.
				doc.Close(ref save,ref o,ref o);
				return true;
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
				return false;
			}
		}
		public int FindString(Word.Application app,string s,int start)
		{
			try
			{
				// Moves the user's selection and leaves it on the last text tried, so callers have
				// to set the selection again after this.
				Word.Selection  ss=app.Selection ;
				ss.WholeStory ();
				int cnt =ss.Characters .Count ;
                // Tries every character position one after another and reads the text back each
                // time, so the cost grows with document length times the number of calls; a match
                // returns its start position, and no match or an error gives -1.
                for(int i=start;i<cnt;i++)
				{
					ss .SetRange (i,i+s.Length );
					if(ss.Text ==s)
						return i;
				}
			}
			catch
			{
			}
			return -1;
		}
		/// <summary>
		/// Add the texts between the marks in the selected document to the list,
		/// each once, in the order they are first found
		/// </summary>
		public void AddInformationFields(Word.Application app,string startMark,string endMark,System.Collections.ArrayList list)
		{
			// stop starts at 1 so that the loop runs at least once; it ends when a marker is
			// missing or a field is empty.
			int start=0,stop=1;
			while(stop>0)
			{
				start=FindString (app,startMark,start );
				// Can not find the string,we will
				// break the search process
				if(start==-1)
					break;

				// The end marker is searched for only after the start marker, so a field holds
				// the text between them without the markers, for example "[x]" gives "x".
				stop=FindString (app,endMark,start+startMark.Length);
				// An empty field ends the scan of this document rather than being skipped, so
				// fields after it are not read.
				if(stop==-1 || stop<=start+startMark.Length)
					break;
				app.Selection .SetRange(start+startMark.Length,stop);
				string field =app.Selection.Text ;
				if(!list.Contains(field))
					list.Add (field);
				// The search goes on after the end marker, so markers never overlap.
				start=stop+endMark.Length;
			}
		}
		public Word.Document NewDocument(Word._Application app)
		{
			Word.Document doc=null;
			if(app!=null)
			{
				try
				{
					//
					// Set the value of the expected NullValue
					// The call of the arguments will got the false
					// value that can be make the progress of compiler
					// happy without dirty the value of the local variables
					//
					object o =Type.Missing;
					doc=app.Documents.Add(ref o,ref o,ref o,ref o);
				}
				catch(Exception e)
				{
					
					_lastError.Reset();
					_lastError.FromExcetion (e);
				}
			}
			return doc;
		}
		public bool SaveDocumentAs(Word._Document doc,string fileName)
		{
			if(doc==null || fileName==string.Empty)
				return false;
			try
			{
				// Set the value of the arguments
				object file=fileName;
				//
				// Set the value of the expected NullValue
				// The call of the arguments will got the false
				// value that can be make the progress of compiler
				// happy without dirty the value of the local variables
				//
				object o =Type.Missing;

				doc.SaveAs ( ref file,ref o,ref o,ref o,ref o,ref o,
					ref o,ref o,ref o,ref o,ref o);
				
				return true;
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
			}
			return false;
		}		
		public bool CreateWordDocumnetToDisc(Word._Application app , string fileName)
		{
			// With no application passed in, a temporary Word instance is started and quit here.
			bool ownInstance=(app==null);
			Word._Application wordApp=app;
			try
			{
				if(ownInstance)
					wordApp=CreateInstance ();
				Word._Document doc=NewDocument(wordApp);
				bool saved =SaveDocumentAs(doc,fileName);
				//
				// Set the value of the expected NullValue
				// The call of the arguments will got the false
				// value that can be make the progress of compiler
				// happy without dirty the value of the local variables
				//
				object o =Type.Missing;
				// The document is closed with Word's default save setting after the save; if the
				// save failed, this close may prompt or fail.
				doc.Close (ref o,ref o,ref o);
				ReleaseComObject (doc);
				if(ownInstance)
				{
					// Only an instance started here is quit; an instance the caller passed in
					// stays open.
					wordApp.Quit (ref o,ref o,ref o);
					ReleaseComObject (wordApp);
				}
				return saved;
			}
			catch(Exception e)
			{
				
				_lastError.Reset();
				_lastError.FromExcetion (e);
				// A Word instance started here is still quit and released.
				if(ownInstance && wordApp!=null)
				{
					object o =Type.Missing;
					try
					{
						wordApp.Quit (ref o,ref o,ref o);
					}
					catch
					{
					}
					ReleaseComObject (wordApp);
				}
			}
			return false;
		}
		public bool Replace(Word.Application app,string   search,
			string   replaceMent,bool  matchCase,bool matchWholeWord)
		{
			if(app==null)
				return false;

			// Make accessable the Find object of the Word
			Word.Find find=app.Selection.Find;
			// Setup the find string and the replace's message
			find.Text =search;
			find.Replacement .Text =replaceMent;
			//
			//             Find.Execute(FindText,MatchCase , MatchWholeWord , MatchWildcards ,
			//              MatchSoundsLike , MatchAllWordForms ,Forward , Wrap , Format ,
			//              ReplaceWith, Replace ,Matchkashida);
			//
			find.Forward =true;
			// The search wraps past the end of the document, so the whole document is searched
			// from the current selection.
			find.Wrap =Word.WdFindWrap.wdFindContinue;
			find.Format =true;
			//
			// For setup the debats mark-state for replacement
			// .
			find.MatchCase =matchCase;
			find.MatchWholeWord =matchWholeWord;
			find.MatchWildcards =false;
			find.MatchSoundsLike =false;
			find.MatchAllWordForms =false;
			//
			// a replacement acceptable indicator
			//
			object rep=Word.WdReplace.wdReplaceAll;
			//
			// Set the value of the expected NullValue
			// The call of the arguments will got the false
			// value that can be make the progress of compiler
			// happy without dirty the value of the local variables
			//
			object o =Type.Missing;
			// The eleventh argument is Replace; with wdReplaceAll every match is replaced in one
			// call.
			find.Execute(ref o,ref o,ref o,ref o,ref o,ref o,ref o,ref o,ref o,ref o,
				ref rep,ref o,ref o,ref o,ref o);
			//
			// Retore the selection
			//
			app.Selection.SetRange(0,0);
			return true;
		}
		public void CopyDocumentToClipBoard(Word.Document doc)
		{
			if(doc ==null)
				return;
			try
			{
				doc.Select();
				doc.Application.Selection.WholeStory();
				doc.Application.Selection.Copy();
				doc.Application.Selection.SetRange(0,0);
			}
			catch
			{

			}
		}		
		/// <summary>
		/// 释放COM 对象
		/// </summary>
		/// <param name="o"></param>
		public void ReleaseComObject(object o)
		{
			try
			{
				// Errors are swallowed so that releasing an object that is already released does
				// not throw.
				Marshal.ReleaseComObject(o);
			}
			catch
			{
			}
			o=null;
		}
	}
}
