/*
 * Defines the bid project DataSet, saved with the .bbp extension. Its constructor runs after
 * XmlFile's, so the tables end up in this order: descriptor, project property, bid-file tree,
 * project info.
 */
using System.Resources;



namespace CyteLix.Objects
{
    public class ProjectFile : XmlFile
    {
        public const string PROJECT = "标书工程";
        private ProjectProperty _property;
        public ProjectFile()
        {
            DataSetName = PROJECT;
            _property = new ProjectProperty();
            BuildDataTables();
        }

        private void BuildDataTables()
        {
            Tables.Add(new ProjectPropertyTable());
            Tables.Add(new BidFileTreeTable());
            Tables.Add(new ProjectInfoTable());
        }

        public static string ExtName
        {
            get { return ".bbp"; }
        }
    }
}
