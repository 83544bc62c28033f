using System;
namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// A class that simulate the error infomration
	/// stored in ActiveX dynamic link library
	/// </summary>
	public class ErrorObject
	{
		/// <summary>
		/// A place holder for storing the error's source
		/// information
		/// </summary>
		private string _source;
		/// <summary>
		/// A place hoder for storing the error's
		/// message
		/// </summary>
		private string _message;
		/// <summary>
		/// A place hoder for storing the exception's
		/// object if provided
		/// </summary>
		private Exception _e;
		/// <summary>
		/// Acess the error's suppressed exception
		/// </summary>
		public Exception InnerException
		{
			get
			{
				return _e;
			}
			set
			{
				_e=value;
			}
		}
		/// <summary>
		/// Access the error's source
		/// </summary>
		public string Source
		{
			get
			{
				return _source;
			}
			set
			{
				_source=value;
			}
		}
		/// <summary>
		/// Access the error's message
		/// </summary>
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message=value;
			}
		}
		/// <summary>
		/// Initialize the ErrorObject's members with
		/// the special exceptions
		/// </summary>
		/// <param name="e"></param>
		public void FromExcetion(Exception e)
		{
			// A null exception leaves the fields as they were, so callers call Reset first.
			if(e!=null)
			{
				_message =e.Message ;
				_source=e.Source;
				// Holds the inner exception of e, not e itself, so it is null for an exception
				// with no inner one.
				_e=e.InnerException;
			}
		}
		/// <summary>
		/// Take the members of another error object,
		/// so that its error is reported from here
		/// </summary>
		/// <param name="error"></param>
		public void Copy(ErrorObject error)
		{
			_message=error.Message;
			_source=error.Source;
			_e=error.InnerException;
		}
		/// <summary>
		/// Set all members of the ErrorObject after 
		/// creating the object
		/// </summary>
		public void Reset()
		{
			// Clears all fields so that a new error never mixes with values left from an earlier
			// one.
			_message=null;
			_source =null;
			_e=null;
		}
	}
}
