/*
 * Reads and writes the project file and the template list as XML through XmlFileManager, using the
 * template shipped in the test output.
 */
using CyteLix.Objects;
using CyteLix.Services;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// Project, template list and descriptor tables read and written as XML.
	/// </summary>
	public class ProjectDataTests
	{
		[Fact]
		public void ProjectAndTemplateListAreReadAndWrittenAsXml()
		{
			XmlFileManager fm = new XmlFileManager();
			XmlFile file = fm.Open(new ProjectFile(), Folders.TemplateProject(Folders.Output));
			Assert.Equal(XmlFileType.BidProject, file.FileType);
			Assert.Equal("6f1c2a3e-52d4-4c1b-9a57-0c6de1b0a001", file.FileGuid);
			Assert.Equal(3, file.Tables[BidFileTreeTable.TABLE_NAME].Rows.Count);

			file.Tables[ProjectInfoTable.TABLE_NAME].Rows[0][ProjectInfoTable.VALUE_FIELD] = "城南小学";
			string copy = Folders.NewTemp() + "\\copy.bbp";
			// Save followed by Open must keep the GUID and the edited value; relative paths come
			// back with backslashes.
			fm.Save(file, copy);
			XmlFile again = fm.Open(new ProjectFile(), copy);
			Assert.Equal(file.FileGuid, again.FileGuid);
			Assert.Equal("城南小学", again.Tables[ProjectInfoTable.TABLE_NAME].Rows[0][ProjectInfoTable.VALUE_FIELD]);
			Assert.Equal("商务标\\投标函.doc", again.Tables[BidFileTreeTable.TABLE_NAME].Rows[1][BidFileTreeTable.REL_PATH_FIELD]);

			XmlFile list = fm.Open(new TemplateFile(), Folders.Output + "\\Templates\\Files.Config.xml");
			Assert.Equal(XmlFileType.TemplateList, list.FileType);
			Assert.Equal(2, list.Tables[TemplateTable.TEMPLATE_TABLE].Rows.Count);
		}

		[Fact]
		public void NewCopiesTheTemplateAndAMissingFileThrows()
		{
			XmlFileManager fm = new XmlFileManager();
			XmlFile file = fm.New(new ProjectFile(), Folders.TemplateProject(Folders.Output));
			// New copies the template without marking anything changed.
			Assert.False(file.HasChanges());
			Assert.Equal(4, file.Tables[ProjectInfoTable.TABLE_NAME].Rows.Count);

			// Assert.Throws matches the exact type, so the missing file must raise
			// System.Exception itself, not a subclass.
			Assert.Throws<System.Exception>(() => fm.Open(new ProjectFile(), Folders.NewTemp() + "\\none.bbp"));
		}
	}
}
