/*
 * Tests WordControl, BasicWordServices and ApplicationAgent on documents written as UTF-8 text.
 * Each document is made by NewDocument in a folder of its own. Edits reach the disc only when a
 * document is closed with saving, saved by name, saved as a copy, or replaced by loading another
 * one. Fields are the texts between "{" and "}".
 */
using System.Collections;
using System.IO;
using System.Text;
using CyvaNo.OfficeServices;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace CyteLix.Tests
{
	/// <summary>
	/// Word services through the Word stand-in: documents are UTF-8 text files.
	/// </summary>
	public class WordServicesTests
	{
		private static string NewDocument(string text)
		{
			// A new folder for each call lets documents share a file name without clashing.
			string path = Path.Combine(Folders.NewTemp(), "文档.doc");
			File.WriteAllText(path, text, Encoding.UTF8);
			return path;
		}

		[Fact]
		public void WordControlChangesADocumentThatReadsBackChangedFromDisc()
		{
			string path = NewDocument("致：{招标单位}\n{投标单位}承诺。");
			WordControl control = new WordControl();
			// Create comes before Available and LoadDocument.
			control.Create();
			Assert.True(control.Available());
			Assert.True(control.LoadDocument(path, true));

			// The field names come back without their braces, in document order.
			Assert.Equal(new ArrayList { "招标单位", "投标单位" }, control.GetDocumentTexts("{", "}"));
			Assert.True(control.ReplaceDocumentText("{投标单位}", "{星河建设}", false, false));
			// Closing with true writes the change to the disc.
			Assert.True(control.CloseDocument(true));
			Assert.Equal("致：{招标单位}\n{星河建设}承诺。", File.ReadAllText(path));
			// A missing file makes LoadDocument return false rather than throw.
			Assert.False(control.LoadDocument(path + ".missing", true));
			control.Size = new System.Drawing.Size(300, 200);
			// Disposing quits Word, which closes the loaded document.
			Assert.True(control.LoadDocument(path, true));
			// The instance is taken before Dispose, so its documents can still be checked
			// afterwards.
			Word.ApplicationClass word = control.GetInstance();
			control.Dispose();
			Assert.Empty(word.Documents);
		}

		[Fact]
		public void FieldsComeOnceInOrderAndAnEmptyFieldEndsTheScan()
		{
			WordControl control = new WordControl();
			control.Create();
			control.LoadDocument(NewDocument("{乙}{甲}{乙}{}{丙}"), true);
			// From "{乙}{甲}{乙}{}{丙}", the repeated 乙 is dropped and "{}" ends the scan, so 丙 is
			// never reached.
			Assert.Equal(new ArrayList { "乙", "甲" }, control.GetDocumentTexts("{", "}"));
			// FindString gives a character offset: "{乙}" is three characters, so "{甲}" starts at
			// 3, and a missing text gives -1.
			Assert.Equal(3, control.FindString("{甲}"));
			Assert.Equal(-1, control.FindString("丁"));
		}

		[Fact]
		public void ReplaceFollowsMatchCaseAndWholeWord()
		{
			string path = NewDocument("Bid bid bidder");
			WordControl control = new WordControl();
			control.Create();
			control.LoadDocument(path, true);
			// With match case and whole word set, "Bid" differs in case and "bidder" is no whole
			// word, so only the second word changes.
			control.ReplaceDocumentText("bid", "X", true, true);
			Assert.Equal("Bid X bidder", Text(control, path));
			// With both unset, "Bid" and the "bid" in "bidder" both become Y, and X is left alone.
			control.ReplaceDocumentText("bid", "Y", false, false);
			Assert.Equal("Y X Yder", Text(control, path));
		}

		/// <summary>
		/// The loaded document's text, written back by closing it and loaded again.
		/// </summary>
		private static string Text(WordControl control, string path)
		{
			// Closing with saving writes the text, and reloading keeps a document loaded for the
			// next step.
			control.CloseDocument(true);
			control.LoadDocument(path, true);
			return File.ReadAllText(path, Encoding.UTF8);
		}

		[Fact]
		public void LoadingASecondDocumentSavesTheFirst()
		{
			string first = NewDocument("{甲}");
			string second = NewDocument("{乙}");
			WordControl control = new WordControl();
			control.Create();
			control.LoadDocument(first, true);
			control.ReplaceDocumentText("{甲}", "{一}", false, false);
			// Loading the second document saved the first one's edit to the disc.
			control.LoadDocument(second, true);
			Assert.Equal("{一}", File.ReadAllText(first));
			Assert.Equal(new ArrayList { "乙" }, control.GetDocumentTexts("{", "}"));
			control.ReplaceDocumentText("{乙}", "x", false, false);
			// Closing with false discards the edit, so the second file keeps its text.
			Assert.True(control.CloseDocument(false));
			Assert.Equal("{乙}", File.ReadAllText(second));
		}

		[Fact]
		public void NewDocumentToDiscAndSaveAs()
		{
			BasicWordServices bw = new BasicWordServices();
			string path = Path.Combine(Folders.NewTemp(), "新建.doc");
			// Writes an empty file at the path.
			Assert.True(bw.CreateWordDocumnetToDisc(null, path));
			Assert.Equal("", File.ReadAllText(path));

			Word._Application app = bw.CreateInstance();
			Word._Document doc = bw.OpenDocument(app, NewDocument("正文"), false);
			string copy = Path.Combine(Folders.NewTemp(), "副本.doc");
			Assert.True(bw.SaveDocumentAs(doc, copy));
			Assert.Equal("正文", File.ReadAllText(copy));
			// After Save As, the open document takes the copy's name.
			Assert.Equal("副本.doc", doc.Name);
			// A null document gives false.
			Assert.False(bw.SaveDocumentAs(null, copy));
		}

		[Fact]
		public void ApplicationAgentWorksOnDocumentsByName()
		{
			string path = NewDocument("{工期}与{质量}");
			ApplicationAgent agent = new ApplicationAgent();
			Assert.True(agent.Available());
			// The returned file name is the handle that every later ByName call uses.
			string name = agent.OpenDocument(path, false);
			Assert.Equal("文档.doc", name);
			Assert.Equal(new ArrayList { "工期", "质量" }, agent.GetDocumentInformationFieldsByName(name, "{", "}"));
			Assert.True(agent.ReplaceDocumentByName(name, "{工期}", "{90天}", false, false));
			Assert.True(agent.SaveDocumentByName(name));
			Assert.Equal("{90天}与{质量}", File.ReadAllText(path));
			Assert.True(agent.CloseDocumentByName(name, false));

			// A second close of the same name fails, and the last error's Source names the failing
			// method.
			Assert.False(agent.CloseDocumentByName(name, false));
			Assert.EndsWith("CloseDocumentByName()", agent.GetLastError().Source);
			Assert.False(agent.ReplaceDocumentByName("无此文档.doc", "a", "b", false, false));
			Assert.EndsWith("ReplaceDocumentByName()", agent.GetLastError().Source);
			// A missing file gives an empty name and records an error message.
			Assert.Equal("", agent.OpenDocument(path + ".missing", false));
			Assert.NotNull(agent.GetLastError().Message);
			agent.Destroy(false);
			// After Destroy, the agent no longer reports Word available.
			Assert.False(agent.Available());
		}
	}
}
