using System;
using System.IO;
using CyteLix.Objects;
using CyteLix.Services;

namespace CyteLix.Tests
{
	/// <summary>
	/// Folders of the tests' own: a copy of the program's folder (its Templates and help file),
	/// and projects made from its template.
	/// </summary>
	public static class Folders
	{
		/// <summary>
		/// The folder that holds the tests and the program's data beside them.
		/// </summary>
		public static readonly string Output = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

		public static string NewTemp()
		{
			string path = Path.Combine(Path.GetTempPath(), "cytelix-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// A new program folder: Templates and App.chm copied from the test output.
		/// </summary>
		public static string NewAppRoot()
		{
			string root = NewTemp();
			Copy(Path.Combine(Output, "Templates"), Path.Combine(root, "Templates"));
			File.Copy(Path.Combine(Output, "App.chm"), Path.Combine(root, "App.chm"));
			return root;
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(from))
				Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		/// <summary>
		/// The template project shipped with the program, in the code's \ form.
		/// </summary>
		public static string TemplateProject(string appRoot)
		{
			return appRoot + "\\Templates\\标准标书\\标准标书.bbp";
		}

		/// <summary>
		/// A project named name made from the shipped template in a folder of its own.
		/// </summary>
		public static Project NewProject(string name)
		{
			string dir = NewTemp() + "\\" + name;
			return new ProjectManager().Create(dir, name + ProjectFile.ExtName, TemplateProject(Output));
		}
	}
}
