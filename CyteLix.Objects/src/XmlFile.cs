/*
 * Defines the base DataSet for the program's XML files. Its constructor adds the file descriptor
 * table, and derived constructors then append their own tables after it. FileType and FileGuid
 * read and write only the first descriptor row, so that row must exist before either is used.
 */
using System;
using System.Data;
using System.ComponentModel;


namespace CyteLix.Objects
{
    [DesignerCategory("Code")]
    public class XmlFile : DataSet
    {
        #region BuildDataTables

        public XmlFile()
        {
            BuildDataTables();
        }
        private void BuildDataTables()
        {
            Tables.Add(new FileDescriptorTable());
        }
        #endregion

        #region FileDescriptor Table
        public FileDescriptorTable FileDescriptor
        {
            get
            {
                return (FileDescriptorTable)Tables[FileDescriptorTable.TABLE_NAME];
            }
        }
        public XmlFileType FileType
        {
            get
            {
                // Rows[0] throws when the descriptor table is empty. Enum.Parse is case-sensitive
                // and throws for unknown names, while numeric text also parses, so "2" gives
                // BidProject.
                string fileTypeName = Tables[FileDescriptorTable.TABLE_NAME].Rows[0][FileDescriptorTable.TYPE_FIELD].ToString();
                return (XmlFileType)Enum.Parse(typeof(XmlFileType), fileTypeName);
            }
        }

        public string FileGuid
        {
            get
            {
                return Tables[FileDescriptorTable.TABLE_NAME].Rows[0][FileDescriptorTable.GUID_FIELD].ToString();
            }
            set
            {
                Tables[FileDescriptorTable.TABLE_NAME].Rows[0][FileDescriptorTable.GUID_FIELD]=value;
            }
        }
        #endregion
    }

    public enum XmlFileType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// CyteLix(标书制作系统)工具的模板列表文件
        /// </summary>
        TemplateList,
        /// <summary>
        /// CyteLix(标书制作系统)工具的标书工程文件
        /// </summary>
        BidProject,
    }
}
