using System.Collections;
using System.Data;
using System.IO;
using CyteLix.Objects;
using CyteLix.Services;
using CyvaNo.SystemTracer;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// ProjectManager's names, paths, guids, child files, folder and name checks, info table.
	/// </summary>
	public class ProjectServicesTests
	{
		/// <summary>
		/// ROOT is the template's FileGuid. The others are the folder 商务标, the letter 投标函 and the
		/// cover 封面 in its tree.
		/// </summary>
		private const string ROOT = "6f1c2a3e-52d4-4c1b-9a57-0c6de1b0a001";
		private const string FOLDER = "6f1c2a3e-52d4-4c1b-9a57-0c6de1b0a002";
		private const string LETTER = "6f1c2a3e-52d4-4c1b-9a57-0c6de1b0a003";
		private const string COVER = "6f1c2a3e-52d4-4c1b-9a57-0c6de1b0a004";

		private ProjectManager _pm = new ProjectManager();

		private static DataTable Tree(Project project)
		{
			return project.ProjectFile.Tables[BidFileTreeTable.TABLE_NAME];
		}

		private static DataRow Row(Project project, string guid)
		{
			// Rows are found by their 序号 column. An unknown guid throws on [0].
			return Tree(project).Select("序号='" + guid + "'")[0];
		}

		[Fact]
		public void CreatedProjectGivesNamesPathsGuidsAndChildFiles()
		{
			// As the README: from the program's folder, with the template's relative path.
			string current = Directory.GetCurrentDirectory();
			// A relative template path is resolved against the current directory, so the test
			// switches to the output folder for the call.
			Directory.SetCurrentDirectory(Folders.Output);
			Project project = _pm.Create(Folders.NewTemp() + "\\城南小学", "城南小学.bbp", @"Templates\标准标书\标准标书.bbp");
			Directory.SetCurrentDirectory(current);
			string dir = project.WorkingDirectory;
			Assert.True(File.Exists(dir + "\\城南小学.bbp"));
			Assert.True(File.Exists(dir + "\\商务标\\投标函.doc"));
			Assert.True(File.Exists(dir + "\\封面.doc"));

			Assert.Equal("城南小学", _pm.GetFileName(project, ROOT));
			Assert.Equal("投标函", _pm.GetFileName(project, LETTER));
			Assert.Equal(dir + "\\商务标\\投标函.doc", _pm.GetFullPath(project, LETTER));
			Assert.Equal(LETTER, _pm.GetFileGuid(project, dir + "\\商务标\\投标函.doc"));
			Assert.Equal("商务标\\投标函.doc", _pm.GetFileRelativePath(project, dir + "\\商务标\\投标函.doc"));
			Assert.Equal(BidFileType.Word, _pm.GetFileType("A.DOC"));
			// Child files come in tree order, folder contents first, with full paths.
			Assert.Equal(new ArrayList { dir + "\\商务标\\投标函.doc", dir + "\\封面.doc" }, _pm.GetChildFiles(project, ROOT));
			Assert.Equal(new ArrayList { LETTER, COVER }, _pm.GetFileGuids(project, ROOT));
			Assert.True(_pm.IsValidFolder(project, FOLDER));
			Assert.False(_pm.IsValidFolder(project, LETTER));
			Assert.False(_pm.IsValidName(project, FOLDER, "投标函.doc"));
			Assert.True(_pm.IsValidName(project, FOLDER, "报价单.doc"));

			Project opened = _pm.Open(dir + "\\城南小学.bbp");
			Assert.Equal(dir, opened.WorkingDirectory);
			Assert.Equal("城南小学.bbp", opened.ProjectFileName);
			// A file that is not a project gives null, not an exception.
			Assert.Null(_pm.Open(Folders.Output + "\\Templates\\Projects.Config.xml"));
		}

		[Fact]
		public void CreateSkipsRowsThatLeaveTheTemplateOrWorkingFolder()
		{
			string templateDir = Folders.NewTemp() + "\\tpl";
			Directory.CreateDirectory(templateDir);
			// Both rows point outside their folders with "..". Create skips them and still
			// succeeds.
			File.WriteAllText(templateDir + "\\..\\outside.doc", "x");
			XmlFileManager fm = new XmlFileManager();
			XmlFile file = fm.Open(new ProjectFile(), Folders.TemplateProject(Folders.Output));
			DataTable tree = file.Tables[BidFileTreeTable.TABLE_NAME];
			tree.Rows.Clear();
			tree.Rows.Add("1", ROOT, 0, 1, "Folder", "..\\escape", "");
			tree.Rows.Add("2", ROOT, 1, 2, "Word", "..\\outside.doc", "");
			fm.Save(file, templateDir + "\\t.bbp");

			string work = Folders.NewTemp();
			Project project = _pm.Create(work + "\\p", "p.bbp", templateDir + "\\t.bbp");
			Assert.NotNull(project);
			Assert.False(Directory.Exists(work + "\\escape"));
			Assert.False(File.Exists(work + "\\outside.doc"));
		}

		[Fact]
		public void FolderAndDocumentEditsFollowOnDiskAndInTheTable()
		{
			// Under a folder whose name holds a dot.
			Project project = _pm.Create(Folders.NewTemp() + "\\x.1\\编辑", "编辑.bbp", Folders.TemplateProject(Folders.Output));
			string dir = project.WorkingDirectory;
			string blank = Folders.Output + "\\Templates\\Files\\空白文档.doc";

			Assert.True(_pm.AddFolder(project, FOLDER, "技术标"));
			Assert.False(_pm.AddFolder(project, FOLDER, "技术标"));
			Assert.True(Directory.Exists(dir + "\\商务标\\技术标"));
			Assert.True(_pm.AddDocument(project, FOLDER, blank, "报价单"));
			Assert.False(_pm.AddDocument(project, FOLDER, blank, "投标函"));
			// At the root too, a name already there is refused.
			Assert.False(_pm.AddFolder(project, ROOT, "商务标"));
			Assert.False(_pm.AddDocument(project, ROOT, blank, "封面"));
			Assert.True(File.Exists(dir + "\\商务标\\报价单.doc"));
			string quote = _pm.GetFileGuid(project, dir + "\\商务标\\报价单.doc");
			// In 商务标, 投标函 is 0, 技术标 is 1 and 报价单 gets 2.
			Assert.Equal(2, Row(project, quote)["排序号"]);
			Assert.Equal("Word", Row(project, quote)["文件类型"]);

			// Removing the first document renumbers its siblings.
			Assert.True(_pm.RemoveDocument(project, LETTER));
			Assert.False(File.Exists(dir + "\\商务标\\投标函.doc"));
			// With 投标函 gone, 技术标 becomes 0 and 报价单 1.
			Assert.Equal(1, Row(project, quote)["排序号"]);
			// RemoveDocument refuses a folder; RemoveFolder is the call for that.
			Assert.False(_pm.RemoveDocument(project, FOLDER));

			// A renamed folder takes its children's paths with it.
			Assert.True(_pm.Rename(project, FOLDER, "商务部分"));
			Assert.True(File.Exists(dir + "\\商务部分\\报价单.doc"));
			Assert.Equal("商务部分\\报价单.doc", Row(project, quote)["相对路径"]);
			Assert.True(_pm.Rename(project, quote, "总报价"));
			Assert.True(File.Exists(dir + "\\商务部分\\总报价.doc"));
			// A name holding path parts is refused.
			Assert.False(_pm.Rename(project, COVER, "..\\..\\封面"));

			// The root is not removed; a folder goes with all its content.
			Assert.False(_pm.RemoveFolder(project, ROOT));
			Assert.True(_pm.RemoveFolder(project, FOLDER));
			Assert.False(Directory.Exists(dir + "\\商务部分"));
			Assert.Equal(1, Tree(project).Rows.Count);
			// Only the cover remains, renumbered from 1 to 0.
			Assert.Equal(0, Row(project, COVER)["排序号"]);

			// Renaming the root renames the project file.
			Assert.True(_pm.Rename(project, ROOT, "改名"));
			Assert.Equal("改名.bbp", project.ProjectFileName);
			Assert.True(File.Exists(dir + "\\改名.bbp"));
		}

		[Fact]
		public void MovesStopAtTheEnds()
		{
			Project project = Folders.NewProject("移动");
			// The first sibling cannot move up and the last cannot move down. A refused move
			// leaves IsChanged false.
			Assert.False(_pm.MoveSelectionUp(project, FOLDER));
			Assert.False(_pm.MoveSelectionDown(project, COVER));
			Assert.False(project.IsChanged);

			// Moving the cover up swaps its order number with the folder's.
			Assert.True(_pm.MoveSelectionUp(project, COVER));
			Assert.Equal(0, Row(project, COVER)["排序号"]);
			Assert.Equal(1, Row(project, FOLDER)["排序号"]);
			Assert.True(project.IsChanged);
			Assert.True(_pm.MoveSelectionDown(project, COVER));
			Assert.Equal(1, Row(project, COVER)["排序号"]);
		}

		[Fact]
		public void ChildFilesSkipEmptyFoldersAndUnknownTypes()
		{
			Project project = Folders.NewProject("类型");
			string text = Folders.NewTemp() + "\\说明.txt";
			File.WriteAllText(text, "x");
			Assert.True(_pm.AddFolder(project, ROOT, "空"));
			Assert.True(_pm.AddDocument(project, FOLDER, text, "说明"));

			// The empty folder 空 and the .txt document add no guids or files, though both were
			// added.
			Assert.Equal(new ArrayList { LETTER, COVER }, _pm.GetFileGuids(project, ROOT));
			Assert.Equal(2, _pm.GetChildFiles(project, ROOT).Count);
			Assert.Equal(new ArrayList { LETTER }, _pm.GetFileGuids(project, FOLDER));
		}

		[Fact]
		public void InfoTableTakesOnlyNewKeysAndLosesBlankRows()
		{
			Project project = Folders.NewProject("信息");
			DataTable info = project.ProjectFile.Tables[ProjectInfoTable.TABLE_NAME];
			info.Rows.Add(new object[] { null, "无名" });

			// 工程名称 is already a key, and 工期 counts once though listed twice, so 1 is returned. The
			// blank-key row is dropped too: 4 + 1 = 5, with 工期 at index 4.
			Assert.Equal(1, _pm.SetProjectInfo(project, new ArrayList { "工程名称", "工期", "工期" }));
			Assert.Equal(5, info.Rows.Count);
			Assert.Equal("工期", info.Rows[4][ProjectInfoTable.KEY_FIELD]);
			// A null list returns -1.
			Assert.Equal(-1, _pm.SetProjectInfo(project, null));

			info.Rows.Add(new object[] { null, "无名" });
			// A second blank row is added and removed again: 6 → 5.
			_pm.ClearProjectInfoTableBlankRows(project);
			Assert.Equal(5, info.Rows.Count);
		}

		[Fact]
		public void SaveAsTemplateAddsItsRowToTheTemplateList()
		{
			string appRoot = Folders.NewAppRoot();
			TracerConfiguration.Configure(appRoot);
			Project project = Folders.NewProject("样板");
			string list = appRoot + "\\Templates\\Projects.Config.xml";

			Assert.True(_pm.SaveAsTemplate(appRoot + "\\Templates\\样板", "样板.bbp", project.WorkingDirectory + "\\样板.bbp", list));

			Assert.True(File.Exists(appRoot + "\\Templates\\样板\\商务标\\投标函.doc"));
			DataTable rows = new XmlFileManager().Open(new TemplateFile(), list).Tables[TemplateTable.TEMPLATE_TABLE];
			Assert.Equal(2, rows.Rows.Count);
			Assert.Equal("样板", rows.Rows[1][TemplateTable.NAME_FIELD]);
			Assert.Equal("BidProject", rows.Rows[1][TemplateTable.TYPE_FIELD]);
			// The template list stores the path relative to the app root.
			Assert.Equal("Templates\\样板\\样板.bbp", rows.Rows[1][TemplateTable.REL_PATH_FIELD]);
		}
	}
}
