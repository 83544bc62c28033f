/*
 * Defines the bid-file tree table schema that ProjectFile adds to its DataSet, along with the
 * BidFileType enum and the empty property classes in the same namespace. The constructor sets the
 * table name and then adds seven typed columns, so a new instance is an empty table with a fixed
 * column order.
 */
using System.Data;
using System.ComponentModel;
namespace CyteLix.Objects
{
    /// <summary>
    /// DataTable derives from Component, so this attribute makes Visual Studio open the file in the
    /// code editor rather than the component designer.
    /// </summary>
    [DesignerCategory("Code")]
    public class BidFileTreeTable : DataTable
    {
        public const string TABLE_NAME = "投标文件表";

        public const string ID_FIELD = "序号";
        public const string PARENT_ID_FIELD = "父序号";
        public const string SORT_ID_FIELD = "排序号";
        public const string ICON_ID_FIELD = "图标号";
        public const string TYPE_FIELD = "文件类型";
        public const string REL_PATH_FIELD = "相对路径";
        public const string NOTE_FIELD = "备注";

        public BidFileTreeTable()
        {
            TableName = TABLE_NAME;
            BuildDataTableColumns();
        }
        private void BuildDataTableColumns()
        { 
            DataColumnCollection thisColumns = Columns;
            thisColumns.Add(ID_FIELD,typeof(string));
            // IDs and parent IDs are strings here, unlike the int IDs of TemplateTable, and no
            // key, relation or constraint ties these two columns together.
            thisColumns.Add(PARENT_ID_FIELD, typeof(string));
            thisColumns.Add(SORT_ID_FIELD, typeof(int));
            thisColumns.Add(ICON_ID_FIELD, typeof(int));
            thisColumns.Add(TYPE_FIELD, typeof(string));
            thisColumns.Add(REL_PATH_FIELD, typeof(string));
            thisColumns.Add(NOTE_FIELD, typeof(string));
        }
    }
        public enum BidFileType
        {
            /// <summary>
            /// Zero is the enum default, so an unset value reads as None.
            /// </summary>
            None = 0,
            /// <summary>
            /// 文件夹类型
            /// </summary>
            Folder = 1,
            /// <summary>
            /// Microsoft Word 文件
            /// </summary>
            Word = 2,
            /// <summary>
            /// Microsoft Excel 文件
            /// </summary>
            Excel = 3
        }
        #region PropertyBase
        public class PropertyBase
        {
            public PropertyBase()
            { }
        }
        #endregion PropertyBase
        #region BidFileProperty
        public class BidFileProperty : PropertyBase
        {
            public BidFileProperty()
            { }
        }
        #endregion BidFileProperty
        #region ProjectProperty
        public class ProjectProperty : PropertyBase
        {
            public ProjectProperty()
            { }
        }
        #endregion ProjectProperty
    
}
