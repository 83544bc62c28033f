/*
 * Defines the project property table that ProjectFile adds to its DataSet. The constructor gives
 * it a name but adds no columns, so it starts with none.
 */
using System.Data;
using System.ComponentModel;

namespace CyteLix.Objects
{
    [DesignerCategory("Code")]
    public class ProjectPropertyTable : DataTable
    {
        #region Tables name&column name

        public const string TABLE_NAME = "工程属性";
        #endregion
        #region Constructor
        public ProjectPropertyTable()
        {
            TableName = TABLE_NAME;
            BuildDataTableColumns();
        }
        #endregion
        #region Create dataColumns
        private void BuildDataTableColumns()
        {
            DataColumnCollection thisColumns = Columns;
        }
        #endregion
    }
}
