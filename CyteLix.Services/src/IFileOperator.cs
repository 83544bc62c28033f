/*
 * Declares per-file operations that ProjectManager.GetFileOperator hands out by file type; each
 * reports success as a flag or returns the found object.
 */
namespace CyteLix.Services
{
	/// <summary>
	/// Summary description for IFileOperator.
	/// </summary>
	public interface IFileOperator
	{
		bool Create();//路径由成员数据在构造器里面设置
		bool Delete();
		bool Rename(string oldName, string newName);
		bool MoveTo(string desPath);
		bool CopyTo(string desPath);
		object FindContent(object key);
		bool ReplaceContent(object oldContent, object newContent);
	}
}
