/*
 * Defines the template list DataSet and its single template table. The TemplateFile constructor
 * runs after XmlFile's, so the DataSet holds the file descriptor table followed by the template
 * table. TemplateTable gives each row int ID, parent ID and icon columns, plus string name, type,
 * relative path and description columns.
 */
using System.Data;
using System.ComponentModel;

namespace CyteLix.Objects
{
    public class TemplateFile : XmlFile
    {
        public const string TEMPLATE = "模板集";
        /// <summary>
        /// This constant is an int, the same type as the template table's ID and parent ID columns.
        /// </summary>
        public const int ROOT_ID = 0;
        public TemplateFile()
        {
            DataSetName = TemplateFile.TEMPLATE;
            BuildDataTables();
        }
        private void BuildDataTables()
        {
            Tables.Add(new TemplateTable());
        }
    }
    [DesignerCategory("Code")]
    public class TemplateTable : DataTable
    {
        #region Tables name&column name

        public const string TEMPLATE_TABLE = "模板";
        public const string ID_FIELD = "序号";
        public const string PARENT_ID_FIELD = "父序号";
        public const string ICON_ID_FIELD = "图标号";
        public const string NAME_FIELD = "名称";
        public const string TYPE_FIELD = "文件类型";
        public const string REL_PATH_FIELD = "相对路径";
        public const string DESCRIPTION_FIELD = "说明";
        #endregion
        #region Constructor
        public TemplateTable()
        {
            TableName = TEMPLATE_TABLE;
            BuildDataTableColumns();
        }
        #endregion
        #region Create dataColumns
        private void BuildDataTableColumns()
        {
            DataColumnCollection thisColumns = Columns;
            thisColumns.Add(ID_FIELD,typeof(int));
            thisColumns.Add(PARENT_ID_FIELD,typeof(int));
            thisColumns.Add(ICON_ID_FIELD,typeof(int));
            thisColumns.Add(NAME_FIELD,typeof(string));
            // File type is free text here, and nothing ties it to BidFileType or checks its
            // values.
            thisColumns.Add(TYPE_FIELD,typeof(string));
            thisColumns.Add(REL_PATH_FIELD,typeof(string));
            thisColumns.Add(DESCRIPTION_FIELD, typeof(string));
        }
        #endregion
    }
}
