/*
 * Wraps one Word instance, started in the constructor, and runs document operations on it by name:
 * each lookup walks the open documents and compares their Name to the given string. Replace and
 * field extraction work on Word's selection, so these methods first select the target document and
 * then hand the Word instance to a BasicWordServices helper. Failures go into one shared
 * ErrorObject. That object is either filled here or copied from the helper's own last error, and
 * callers read it through GetLastError. Once Destroy or the quit handler has released the
 * instance, the reference is null, Available returns false and most methods return early.
 */
using System;
using Word=Microsoft.Office.Interop.Word;
using CyvaNo.SystemTracer;
namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// Summary description for ApplicationAgent.
	/// </summary>
	public class ApplicationAgent
	{
		/// <summary>
		/// A private constant indicate the current CS source code
		/// </summary>
		private const string CODE_SOURCE="CyvaNo.Office.WordServices.ApplicationAgent:";
		/// <summary>
		/// Helper shared by every operation; after a failed helper call, its last error is copied
		/// into _lastError.
		/// </summary>
		private BasicWordServices _bw=new BasicWordServices ();
		/// <summary>
		/// The Word instance made by the constructor; it is null again once Word has quit.
		/// </summary>
		private Word.ApplicationClass _app=null;
		/// <summary>
		/// A place holder for storing lasterror happened in the
		/// current object
		/// </summary>
		protected ErrorObject _lastError=new ErrorObject ();
		/// <summary>
		/// Constructor
		/// </summary>
		public ApplicationAgent()
		{
			// Nothing catches a failure to start Word here, so it reaches the caller of the
			// constructor.
			_app=new Word.ApplicationClass ();
		}
		public ErrorObject GetLastError()
		{
			// The same object is returned each time and no success path clears it, so it can still
			// hold an older failure.
			return _lastError;
		}
		//------------------------------------------------------
		//
		//
		// Event handlers
		//
		//
		//------------------------------------------------------
		protected virtual void OnApplicationQuit()
		{
			// Word is already gone at this point, so only the COM reference is released; nulling
			// it makes Available return false.
			_bw.ReleaseComObject (_app);
			_app=null;
		}
		/// <summary>
		/// Empty hooks for derived classes to override.
		/// </summary>
		protected virtual void OnDocumentBeforeClose(Word.Document doc,ref bool cancel)
		{
			
		}
		protected virtual void OnDocumentBeforeSave(Word.Document doc,ref bool b1,ref bool b2)
		{
			
		}

		protected virtual void OnDocumentChange()
		{
					
		}
		protected virtual void OnDocumentOpen(Word.Document doc)
		{
			
		}
		protected virtual void OnDocumentBeforePrint(Word.Document doc,ref bool cancel)
		{
			
		}
		public bool Available()
		{
			return _app!=null;
		}
		/// <summary>
		/// Closes every open document with the given save choice, then quits Word. An exception is
		/// swallowed and leaves _app set, so Available still returns true after a failed Destroy.
		/// </summary>
		public void Destroy(bool saveChanges)
		{
			if(_app==null)
				return;
			try
			{
				// Type.Missing fills the optional COM parameters so Word uses its defaults.
				object o =Type.Missing;
				object save=saveChanges;
				foreach(Word.Document doc in _app.Documents)
				{
					doc.Close (ref save,ref o,ref o);
					// Each document's wrapper is released right after it is closed.
					_bw.ReleaseComObject (doc);
				}
				// Word is quit before its reference is released, because the call needs the live
				// object.
				_app.Quit (ref o,ref o,ref o);
				_bw.ReleaseComObject (_app);
				_app=null;
			}
			catch
			{

			}
		}
		/// <summary>
		/// Set the Word instance visible or  hide it
		/// </summary>
		/// <param name="visible"></param>
		public void ShowApplicationWindow(bool visible)
		{
			if(_app!=null)
			{
				_app.Visible=visible;
				// Whether shown or hidden, the window is also set to maximized.
				_app.WindowState=Word.WdWindowState.wdWindowStateMaximize;
			}
		}
		/// <summary>
		/// Makes the named document the selection, so helper calls that work on app.Selection act
		/// on it. Names must match exactly, e.g. "Report.doc" does not match "report.doc". Returns
		/// false without setting an error when no name matches.
		/// </summary>
		protected bool SelectDocumentByName(string docName)
		{
			TracerAssert.CheckCondition (_app!=null && docName!=string.Empty,
				"The Word Application instance can not be null and the document name is needed",0);
			// Only string.Empty is rejected; a null name passes this test and then matches no
			// document.
			if(_app==null || docName==string.Empty)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null and the document name is needed";
				_lastError.Source =CODE_SOURCE+"SelectDocumentByName()";
				return false;
			}
			foreach(Word.Document doc in _app.Documents)
			{
				if(doc.Name ==docName)
				{
					doc.Select ();
					return true;
				}
			}
			return false;
		}
		public bool ReplaceDocumentByName(string docName,string   search,
			string   replaceMent,bool matchCase,bool matchWholeWord)
		{
			TracerAssert.CheckCondition (_app!=null && docName!=string.Empty,
				"The Word Application instance can not be null and the document name is needed",0);
			if(_app==null ||docName==string.Empty)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null and the document name is needed";
				_lastError.Source =CODE_SOURCE+"ReplaceDocumentByName()";
				return false;
			}
			// SelectDocumentByName records nothing when the name is missing, so the message is set
			// here.
			if(SelectDocumentByName(docName)==false)
			{
				_lastError.Reset();
				_lastError.Message ="Can not find the special document";
				_lastError.Source =CODE_SOURCE+"ReplaceDocumentByName()";
				return false;
			}
			// Works on the selection made just above.
			if(_bw.Replace (_app,search,replaceMent,matchCase,matchWholeWord)==false)
			{
				_lastError.Copy (_bw.GetLastError ());
				return false;
			}
			return true;
		}
		/// <summary>
		/// Each document is selected in turn and replaced in. A failure does not stop the loop, and
		/// only the last failure's error is kept.
		/// </summary>
		public void ReplaceAllDocuments(string   search,
			string   replaceMent,bool matchCase,bool matchWholeWord)
		{
			TracerAssert.CheckCondition (_app!=null ,
				"The Word Application instance can not be null",0);
			if(_app==null)
			{
				return;
			}
			foreach(Word.Document doc in _app.Documents)
			{
				doc.Select ();
				if(_bw.Replace (_app,search,replaceMent,matchCase,matchWholeWord)==false)
					_lastError.Copy (_bw.GetLastError ());
			}
		}
		/// <summary>
		/// Returns the opened document's Name, which is the key the by-name methods expect. The
		/// empty string means failure.
		/// </summary>
		public string OpenDocument(string fileName,bool readOnly)
		{
			TracerAssert.CheckCondition (_app!=null,
				"The Word Application instance can not be null",0);
			string retVal=string.Empty;
			// With a null instance the helper opens nothing and returns null.
			Word._Document doc =_bw.OpenDocument(_app,fileName,readOnly);
			if(doc!=null)
			{
				retVal =doc.Name ;
			}
			else
			{
				_lastError.Copy (_bw.GetLastError ());
			}
			return retVal;
		}
		public bool CreateWordDocumentToDisc(string fileName)
		{
			// _app is passed even when null; in that case the helper starts its own Word instance
			// for the file and quits it again.
			if(_bw.CreateWordDocumnetToDisc (_app,fileName)==false)
			{
				_lastError.Copy (_bw.GetLastError ());
				return false;
			}
			return true;
		}		
		public string GetActiveDocumentName()
		{
			TracerAssert.CheckCondition (_app!=null ,
				"The Word Application instance can not be null",0);
			if(_app==null)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null";
				_lastError.Source =CODE_SOURCE+"GetActiveDocumentName()";
				return null;
			}
			try
			{
				// ActiveDocument throws when no document is open; this is caught below, and null
				// is returned.
				return _app.ActiveDocument.Name;
			}
			catch(Exception e)
			{
				_lastError.Reset();
				_lastError.FromExcetion (e);
			}
			return null;
		}
		public bool SaveDocumentByName(string docName)
		{
			TracerAssert.CheckCondition (_app!=null && docName!=string.Empty,
				"The Word Application instance can not be null and the document name is needed",0);
			if(_app==null || docName==string.Empty)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null and the document name is needed";
				_lastError.Source =CODE_SOURCE+"SaveDocumentByName()";
				return false;
			}
			// Only the first document with a matching name is saved.
			foreach(Word.Document doc in _app.Documents)
			{
				if(doc.Name ==docName)
				{
					try
					{
						doc.Save ();
					}
					catch(Exception e)
					{
						_lastError.Reset();
						_lastError.FromExcetion (e);
						return false;
					}
					return true;
				}
			}
			_lastError.Reset();
			_lastError.Message ="Can not find the document named "+docName;
			_lastError.Source =CODE_SOURCE+"SaveDocumentByName()";
			return false;
		}
		public bool CloseDocumentByName(string docName,bool saveChanges)
		{
			TracerAssert.CheckCondition (_app!=null && docName!=string.Empty,
				"The Word Application instance can not be null and the document name is needed",0);
			if(_app==null || docName==string.Empty)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null and the document name is needed";
				_lastError.Source =CODE_SOURCE+"CloseDocumentByName()";
				return false;
			}
			// Only the first document with a matching name is closed.
			foreach(Word.Document doc in _app.Documents)
			{
				if(doc.Name ==docName)
				{					
					// A failure recorded by the helper is copied into this object's last error.
					if(_bw.CloseDocument (doc,saveChanges))
						return true;
					_lastError.Copy (_bw.GetLastError ());
					return false;
				}
			}
			_lastError.Reset();
			_lastError.Message ="Can not find the document named "+docName;
			_lastError.Source =CODE_SOURCE+"CloseDocumentByName()";
			return false;
		}
		public bool CopyDocumentToClipBoardByName(string docName)
		{
			TracerAssert.CheckCondition (_app!=null && docName!=string.Empty,
				"The Word Application instance can not be null and the document name is needed",0);
			if(_app==null || docName==string.Empty)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null and the document name is needed";
				_lastError.Source =CODE_SOURCE+"CopyDocumentToClipBoardByName()";
				return false;
			}
			foreach(Word.Document doc in _app.Documents)
			{
				if(doc.Name ==docName)
				{
					// The helper swallows its own errors, so true only means that the name
					// matched.
					_bw.CopyDocumentToClipBoard (doc);
					return true;
				}
			}
			_lastError.Reset();
			_lastError.Message ="Can not find the document named "+docName;
			_lastError.Source =CODE_SOURCE+"CopyDocumentToClipBoardByName()";
			return false;
		}
		/// <summary>
		/// Appends the fields of every document to one list. The helper skips texts already in the
		/// list, so with marks "[" and "]", documents "[A][B]" and "[B][C]" give A, B, C.
		/// </summary>
		public System.Collections.ArrayList GetAllDocumentsInformationFields(string startMark,string endMark)
		{
			TracerAssert.CheckCondition (_app!=null,
				"The Word Application instance can not be null ",0);
			if(_app==null )
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null ";
				_lastError.Source =CODE_SOURCE+"GetAllDocumentsInformationFields()";
				return null;
			}
			System.Collections.ArrayList list =new System.Collections.ArrayList ();
			foreach(Word.Document doc in _app.Documents)
			{
				doc.Select ();
				_bw.AddInformationFields (_app,startMark,endMark,list);
			}
			return list;
		}
		public System.Collections.ArrayList GetDocumentInformationFieldsByName(string docName,string startMark,string endMark)
		{
			TracerAssert.CheckCondition (_app!=null && docName!=string.Empty,
				"The Word Application instance can not be null and the document name is needed",0);
			if(_app==null || docName==string.Empty)
			{
				_lastError.Reset();
				_lastError.Message ="The Word Application instance can not be null and the document name is needed";
				_lastError.Source =CODE_SOURCE+"GetDocumentInformationFields()";
				return null;
			}
			foreach(Word.Document doc in _app.Documents)
			{
				if(doc.Name ==docName)
				{
					System.Collections.ArrayList list =new System.Collections.ArrayList ();
					doc.Select ();
					_bw.AddInformationFields (_app,startMark,endMark,list);
					return list;
				}
			}
			// Unlike the other by-name methods, no error is recorded when the name is not found.
			return null;
		}
	}
}
