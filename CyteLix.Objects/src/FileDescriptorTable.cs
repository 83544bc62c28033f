/*
 * Defines the descriptor table that the XmlFile constructor adds to every XmlFile DataSet, with a
 * GUID column and a type column, both strings.
 */
using System.ComponentModel;

using System.Data;

namespace CyteLix.Objects
{
    ///<summary>
    /// 文件类型描述,GUID表
    /// </summary>
    [DesignerCategory("Code")]
    public class FileDescriptorTable : DataTable
    {
        #region Tables name&column name
        public const string TABLE_NAME = "文件描述";
        public const string GUID_FIELD = "标识";
        public const string TYPE_FIELD = "类型";

       
        #endregion
        #region Constructor
        public FileDescriptorTable()
        {
            TableName = TABLE_NAME;
            BuildDataTableColumns();
        }
        #endregion
        #region Create dataColumns

        private void BuildDataTableColumns()
        {
            DataColumnCollection thisColumns = Columns;
            thisColumns.Add(GUID_FIELD, typeof(string));
            // The type is stored as text, and XmlFile.FileType parses the first row's value by
            // name into XmlFileType.
            thisColumns.Add(TYPE_FIELD, typeof(string));
            
        }
        #endregion
    }
}
