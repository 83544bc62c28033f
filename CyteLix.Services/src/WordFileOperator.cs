/*
 * Holds the path given at construction and answers every file operation with false, or null from
 * FindContent, without touching the file system.
 */
namespace CyteLix.Services
{
	/// <summary>
	/// File Operator For Office2003 Word
	/// </summary>
	public class WordFileOperator : IFileOperator
	{
		/// <summary>
		/// Set from the path ProjectManager.GetFileOperator receives for Word-type entries.
		/// </summary>
		private string _path;

		public WordFileOperator(string path)
		{
			_path = path;
		}

		#region IFileOperator 成员

		public bool Create()
		{
			return false;
		}

		public bool Delete()
		{
			return false;
		}

		public bool Rename(string oldName, string newName)
		{
			return false;
		}

		public bool MoveTo(string desPath)
		{
			return false;
		}

		public bool CopyTo(string desPath)
		{
			return false;
		}

		public object FindContent(object key)
		{
			return null;
		}

		public bool ReplaceContent(object oldContent, object newContent)
		{
			return false;
		}

		#endregion
	}
}
