/*
 * Defines a two-column key/value table of project information, storing both the name and the
 * content as strings. ProjectFile adds it as its last table.
 */
using System.ComponentModel;
using System.Data;

namespace CyteLix.Objects
{
    /// <summary>
    /// 工程信息表
    /// </summary>
    [DesignerCategory("Code")]
    public class ProjectInfoTable : DataTable
    {
        #region Tables name&column name
        public const string TABLE_NAME = "工程信息";
        public const string KEY_FIELD = "信息名称";
        public const string VALUE_FIELD = "信息内容";
        #endregion
        #region Constructor
        public ProjectInfoTable()
        {
            TableName = TABLE_NAME;
            BuildDataTableColumns();
        }
        #endregion
        #region Create dataColumns
        private void BuildDataTableColumns()
        {
            DataColumnCollection thisColumns = Columns;

            thisColumns.Add(KEY_FIELD, typeof(string));
            // No primary key is set, so duplicate information names are accepted.
            thisColumns.Add(VALUE_FIELD, typeof(string));
        }
        #endregion
    }
}
