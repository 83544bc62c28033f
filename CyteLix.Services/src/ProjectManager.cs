using System;
using System.IO;
using System.Collections;
using System.Data;

using CyvaNo.SystemTracer;
using CyteLix.Objects;

namespace CyteLix.Services
{
	/// <summary>
	/// Manager Project File
	/// Create/Open/SaveAsTemplate
	/// </summary>
	public class ProjectManager
	{
		public ProjectManager()
		{
					
		}

		#region API Interface

		/// <summary>
		/// Create A Project from a Template
		/// </summary>
		/// <param name="dirName"></param>
		/// <param name="prjName"></param>
		/// <param name="templateName"></param>
		/// <returns></returns>
		public Project Create(string dirName, string prjName, string templateName)
		{
			Project prj = new Project();

			// 创建工作目录
			Directory.CreateDirectory(dirName);

			// 将模板复制到工作目录下面作为工程文件
			XmlFileManager fm = new XmlFileManager();
			XmlFile pfile = fm.New(new ProjectFile(), templateName);
			// The project file is written before any document is copied, so a failure in the loop
			// below leaves the project file and any copies made so far in place.
			fm.Save(pfile, dirName + "\\" + prjName);

			// 初始化工程信息
			prj.ProjectFileName = prjName;
			prj.ProjectFile = pfile as ProjectFile;
			prj.WorkingDirectory = dirName;

			// 按模板结构复制投标文件
			string srcPath = templateName.Substring(0, templateName.LastIndexOf("\\"));
			foreach(DataRow r in pfile.Tables["投标文件表"].Rows)
			{
				// 分析文件类型
				string fileType = r["文件类型"].ToString();

				// 计算相对路径
				string relativePath = r["相对路径"].ToString();

				// 模板下对应路径
				string srcName = srcPath + "\\" + relativePath;

				// 目标路径下的文件名
				string desName = dirName + "\\" + relativePath;

				// 路径必须位于模板目录和工作目录之内
				if (!IsInsideFolder(dirName, desName) ||
					(fileType != BidFileType.Folder.ToString() && !IsInsideFolder(srcPath, srcName)))
				{
					// Rows whose paths resolve outside either directory, such as "..\\x.doc", are
					// skipped without error. Folder rows read nothing from the template, so only
					// their destination is checked.
					continue;
				}
				
				// 复制文件或者创建新目录
				if(fileType == BidFileType.Folder.ToString())
				{
					Directory.CreateDirectory(desName);
				}
				else
				{
					// File.Copy does not create folders, so a folder row must come before the rows
					// of its content in table order. Existing files are overwritten.
					File.Copy(srcName, desName, true);
				}
			}
			
			return prj;
		}

		/// <summary>
		/// Open a Project
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public Project Open(string fileName)
		{
			Project prj = new Project();

			// 工程文件
			XmlFileManager fm = new XmlFileManager();
			XmlFile pfile = fm.Open( new ProjectFile(), fileName);
	
			// Rejects XML that loads but is not a project file; read failures throw from Open
			// instead of reaching this branch.
			if( pfile!= null && pfile.FileType == XmlFileType.BidProject)
			{
				// Example: "D:\\Bids\\a.xml" gives name "a.xml" and working directory "D:\\Bids".
				// With no backslash the next Substring(0, -1) throws.
				prj.ProjectFileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
				prj.ProjectFile = pfile as ProjectFile;

				// 工作目录
				prj.WorkingDirectory = fileName.Substring(0, fileName.LastIndexOf("\\"));
			}
			else
			{
				prj = null;
			}

			return prj;
		}

		/// <summary>
		/// Save as A Template
		/// </summary>
		/// <param name="dirName"></param>
		/// <param name="prjName"></param>
		/// <param name="templateName"></param>
		/// <param name="templateList"></param>
		/// <returns></returns>
		public bool SaveAsTemplate(string dirName, string prjName, string templateName, string templateList)
		{
			bool result = false;

			// 创建一个新的模板
			this.Create(dirName, prjName, templateName);

			// prjName must contain a '.'; "Road.xml" gives "Road".
			string modifyName = prjName.Substring(0, prjName.LastIndexOf("."));
			string relativePath = dirName + "\\" + prjName;
			// The application root prefix is stripped so the entry is relative to it; a dirName
			// outside that root stays absolute.
			relativePath = relativePath.Replace(TracerConfiguration.AppRoot + "\\", "");

			// 更新模板列表
			XmlFileManager fm = new XmlFileManager();
			TemplateFile tFile = fm.Open( new TemplateFile(), templateList) as TemplateFile;
			DataRow newRow = tFile.Tables["模板"].NewRow();
			newRow["父序号"] = 5;
			newRow["图标号"] = 2;
			newRow["名称"] = modifyName;
			newRow["文件类型"] = XmlFileType.BidProject.ToString();
			newRow["相对路径"] = relativePath;
			newRow["说明"] = modifyName;
			tFile.Tables["模板"].Rows.Add(newRow);
			fm.Save(tFile, templateList);
			result = true;
					   		
			return result;
		}

		/// <summary>
		/// Return File Helper According File Type
		/// </summary>
		/// <param name="path"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		public IFileOperator GetFileOperator(string path, BidFileType t)
		{
			IFileOperator fileOperator = null;

			// Only Word files get an operator; every other type yields null, so callers must
			// check.
			switch(t)
			{
				case BidFileType.Word:
					fileOperator = new WordFileOperator(path);
					break;
				case BidFileType.Excel:
					fileOperator = null;
					break;
				default:
					fileOperator = null;
					break;
			}

			return fileOperator;
		}

		public bool AddReplaceablePair(object key, object val)
		{
			return true;
		}

		public bool RemoveReplaceablePair(object key)
		{
			return true;
		}

		public bool ClearReplaceablePair()
		{
			return true;
		}
		#endregion

		#region Private Method

		/// <summary>
		/// 根据编辑过的表修改其中排序
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="parentId"></param>
		private void BuildSortId(DataTable dt, string parentId)
		{
			if (dt == null) return;
			
			DataView dv = new DataView(dt);
			// Renumbers the siblings of one parent to 0..n-1 in their current order, closing gaps:
			// ids 0, 2, 5 become 0, 1, 2. The move methods rely on ids being contiguous.
			dv.RowFilter = "父序号='" + parentId + "'";
			dv.Sort = "排序号";
			for (int i = 0; i < dv.Count; i++)
			{
				dv[i].Row["排序号"] = i;
			}
		}

		/// <summary>
		/// 根据文件名称更新行
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="row"></param>
		private void RenameFileTreeRow(DataTable dt, DataRow row)
		{
			// 如果可以 则循环递归更新所有行的路径
			if (dt == null || row == null) return;

			// Each child path becomes this row's path plus the child's last segment: with parent
			// "A2", "A1\\b.doc" becomes "A2\\b.doc". A child is updated before recursing, so
			// grandchildren build on the new path.
			string curPath = row["相对路径"].ToString();
			DataRow[] childRows = dt.Select("父序号='" + row["序号"].ToString() + "'");
			if (childRows.Length > 0)
			{
				for (int i = 0; i < childRows.Length; i++)
				{
					string oldPath = childRows[i]["相对路径"].ToString();
					if (oldPath.LastIndexOf("\\") != -1)
					{
						oldPath = oldPath.Substring(oldPath.LastIndexOf("\\") + 1);
					}

					childRows[i]["相对路径"] = curPath + "\\" + oldPath;
					childRows[i].AcceptChanges();

					RenameFileTreeRow(dt, childRows[i]);
				}
			}
		}

		/// <summary>
		/// 删除一个节点，并且递归删除所有子树上得节点
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="delRow"></param>
		private void RemoveFileTreeRow(DataTable dt, DataRow delRow)
		{
			if (dt == null || delRow == null) return;
			
			// Children are removed depth-first before their parent. AcceptChanges after Delete
			// takes each row out of the table at once.
			DataRow[] childRows = dt.Select("父序号='" + delRow["序号"].ToString() + "'");
			if(childRows.Length > 0)
			{
				for(int i = 0; i < childRows.Length; i++)
				{
					RemoveFileTreeRow(dt, childRows[i]);
				}
			}

			// after delete all child row, then remove current row
			delRow.Delete();
			delRow.AcceptChanges();
		}

		/// <summary>
		/// 判断路径是否位于指定目录之内
		/// </summary>
		/// <param name="baseDir"></param>
		/// <param name="path"></param>
		/// <returns></returns>
		private static bool IsInsideFolder(string baseDir, string path)
		{
			if (baseDir == null || path == null || path.Length == 0) return false;

			// The trailing separator keeps "C:\\work" from matching "C:\\work2\\x". GetFullPath
			// resolves "..", and baseDir itself returns false because it lacks the separator. An
			// empty baseDir means the current directory. "\\" is made the machine's separator first,
			// so relative paths resolve under Mono too.
			string root = Path.GetFullPath((baseDir.Length == 0 ? "." : baseDir).Replace('\\', Path.DirectorySeparatorChar)).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
		#endregion

		#region Project Property

		public string GetFileName(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return "";

			// Process
			string name = "";
			// The project file's own guid maps to the project file name rather than to a table
			// row.
			if (project.ProjectFile.FileGuid == guid)
			{
				name = project.ProjectFileName;
			}
			else
			{
				DataTable dt = project.ProjectFile.Tables["投标文件表"];
				foreach (DataRow row in dt.Rows)
				{
					if (row["序号"].ToString() == guid)
					{
						name = row["相对路径"].ToString();
						// Get Relative Name
						if (name.LastIndexOf("\\") == -1)
						{
							break;
						}
						// Example: "Sec\\a.doc" gives "a" after the extension is removed below. An
						// unknown guid gives "".
						name = name.Substring(name.LastIndexOf("\\") + 1);
						break;
					}
				}
			}

			// Remove '.' Extension
			if (name.LastIndexOf(".") != -1)
			{
				name = name.Substring(0, name.LastIndexOf("."));
			}

			return name;
		}

		public string GetFileGuid(Project project, string fileName)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return "";

			// Local Varible
			// fileName is fullPath, change it into relative path
			string guid = "";
			// fileName must be a full path under the working directory. Matching is exact and
			// case-sensitive, and a miss returns "".
			string key = fileName.Replace(project.WorkingDirectory + "\\", "");
			
			// Process
			// serch every row to find match fileName
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			foreach (DataRow row in dt.Rows)
			{
				if (row["相对路径"].ToString() == key)
				{
					guid = row["序号"].ToString();
					break;
				}
			}
			
			return guid;
		}

		/// <summary>
		/// Get Project Relative And Full Path That Flood Windows
		/// </summary>
		/// <param name="project"></param>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public string GetFileRelativePath(Project project, string fileName)
		{
			// project must not be null. Paths outside the working directory come back unchanged.
			return fileName.Replace(project.WorkingDirectory + "\\", "");
		}

		/// <summary>
		///  Get FileType According File Pos
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public BidFileType GetFileType(string fileName)
		{
			// Local Variable
			BidFileType fileType;
			string extension = "";

			// Get Extension Information
			if (fileName.LastIndexOf(".") != -1)
			{
				// Lower-cased, so ".DOC" matches. Only .doc and .xls are known, so ".docx" is
				// None and Folder is never returned.
				extension = fileName.Substring(fileName.LastIndexOf(".")).ToLower();
			}

			// Choose File Type Output
			if (extension == ".doc")
			{
				fileType = BidFileType.Word;
			}
			else if (extension == ".xls")
			{
				fileType = BidFileType.Excel;
			}
			else
			{
				fileType = BidFileType.None;
			}

			return fileType;
		}

		/// <summary>
		/// Get A Project File Full Path At Project File By FileGuid
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public string GetFullPath(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return "";

			string fullPath = "";
			// The project file guid resolves to the project file itself, not to a directory.
			if (project.ProjectFile.FileGuid == guid)
			{
				fullPath = project.WorkingDirectory + "\\" + project.ProjectFileName;
			}
			else
			{
				DataTable dt = project.ProjectFile.Tables["投标文件表"];
				foreach (DataRow row in dt.Rows)
				{
					if (row["序号"].ToString() == guid)
					{
						fullPath = project.WorkingDirectory + "\\" + row["相对路径"].ToString();
						break;
					}
				}
			}

			return fullPath;
		}

		public string GetFullPathFromRelative(Project project, string relativePath)
		{
			return project.WorkingDirectory + "\\" + relativePath;
		}

		/// <summary>
		/// Return The ALl Full Path Of Children Guid
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public ArrayList GetChildFiles(Project project, string guid)
		{
			ArrayList childGuids = new ArrayList();
			
			// Validation Check
			if (project == null || project.ProjectFile == null) return childGuids;

			// Process
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			DataRow[] childRows = dt.Select("父序号='" + guid + "'");
			// A row with no children is a leaf, kept only when its extension is Word or Excel, so
			// empty folders are omitted. The result holds full paths, in Select order rather than
			// sort-id order.
			if (childRows.Length == 0)
			{
				string fullPath = GetFullPath(project, guid);
				BidFileType fileType = GetFileType(fullPath);
				// all the document type
				if (fileType != BidFileType.Folder && fileType != BidFileType.None)
				{
					childGuids.Add(fullPath);
				}
			}
			else
			{
				foreach (DataRow row in childRows)
				{
					ArrayList childFileGuids = GetChildFiles(project, row["序号"].ToString());
					foreach (string child in childFileGuids)
					{
						childGuids.Add(child);
					}
				}
			}

			// return result
			return childGuids;
		}

		/// <summary>
		/// Return Flatten tree leaf node Guid
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public ArrayList GetFileGuids(Project project, string guid)
		{
			ArrayList childGuids = new ArrayList();
			
			// Validation Check
			if (project == null || project.ProjectFile == null) return childGuids;

			// Process
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			DataRow[] childRows = dt.Select("父序号='" + guid + "'");
			if (childRows.Length == 0)
			{
				string fullPath = GetFullPath(project, guid);
				BidFileType fileType = GetFileType(fullPath);
				// all the document type
				if (fileType != BidFileType.Folder && fileType != BidFileType.None)
				{
					// Same walk as GetChildFiles, but collects guids instead of paths.
					childGuids.Add(guid);
				}
			}
			else
			{
				foreach (DataRow row in childRows)
				{
					ArrayList childFileGuids = GetFileGuids(project, row["序号"].ToString());
					foreach (string child in childFileGuids)
					{
						childGuids.Add(child);
					}
				}
			}

			// return result
			return childGuids;
		}


		/// <summary>
		/// clear the blank row where column["信息名称"] = null; 
		/// </summary>
		/// <param name="project"></param>
		public void ClearProjectInfoTableBlankRows(Project project)
		{
			// Validation Project
			if (project == null || project.ProjectFile == null) return;

			DataTable dt = project.ProjectFile.Tables["工程信息"];

			// Rows are collected first and deleted afterwards, so the Rows collection is not
			// changed while it is enumerated.
			ArrayList removeRowArray = new ArrayList();
			foreach (DataRow row in dt.Rows)
			{
				if (row["信息名称"] == System.DBNull.Value)
				{
					removeRowArray.Add( row );
				}
			}

			foreach (DataRow row in removeRowArray)
			{
			    row.Delete();
			}

			// Drops the rows marked deleted from the table.
			dt.AcceptChanges();
	
		}

		/// <summary>
		/// Adds only the keys that are missing and returns how many were added. A key repeated in
		/// info is counted once: ["A","B","A"] against a table holding "A" returns 1. Returns -1
		/// when an argument is null.
		/// </summary>
		public int SetProjectInfo(Project project, ArrayList info)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null || info == null) return -1;

			int result = 0;

			// Remove The Blank Rows Where 信息名称 = null;
			this.ClearProjectInfoTableBlankRows( project );

			DataTable dt = project.ProjectFile.Tables["工程信息"];

			foreach(string key in info)
			{
				bool hasKey = false;
				foreach( DataRow row in dt.Rows)
				{
					if( row["信息名称"].ToString() == key)
					{
						hasKey = true;
						break;
					}
				}

				// new value, add key and set default val = ""
				if( hasKey == false)
				{
					DataRow row = dt.NewRow();
					row["信息名称"] = key;
					dt.Rows.Add(row);

					result += 1;
				}
			}
		
			// save
			dt.AcceptChanges();

			return result;
		}

		#endregion

		#region File System Operation

		/// <summary>
		/// Valid Check:  the GUID should be a Folder node
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public bool IsValidFolder(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			bool result = false;
			// The project file guid counts as the root folder. An unknown guid or a non-folder row
			// gives false.
			if (project.ProjectFile.FileGuid == guid)
			{
				result = true;
			}
			else
			{
				DataTable dt = project.ProjectFile.Tables["投标文件表"];
				foreach (DataRow row in dt.Rows)
				{
					if (row["序号"].ToString() == guid)
					{
						if (row["文件类型"].ToString() != BidFileType.Folder.ToString()) break;
						result = true;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Valid Check:  the name should not duplicate;
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool IsValidName(Project project, string guid, string name)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			bool result = false;
			if (IsValidFolder(project, guid))
			{
				string curPath = this.GetFullPath(project, guid);
				// For the root, GetFullPath gives the project file, so the working directory is used.
				if (project.ProjectFile.FileGuid == guid) curPath = project.WorkingDirectory;
				if (curPath != "")
				{
					curPath = curPath + "\\" + name;
					curPath = curPath.Replace(project.WorkingDirectory + "\\", "");

					bool findName = false;
					if (curPath == name)
					{
						if (curPath == project.ProjectFileName)
						{
							findName = true;
						}
					}
					if (!findName)
					{
						DataTable dt = project.ProjectFile.Tables["投标文件表"];
						foreach (DataRow row in dt.Rows)
						{
						
							// Compares the candidate relative path exactly with the stored paths,
							// so a different letter case counts as a new name.
							if (row["相对路径"].ToString() == curPath)
							{
								findName = true;
								break;
							}
						}
					}
					
					// Find Name UnDuplicate
					result = !findName;
				}
			}

			return result;
		}


		/// <summary>
		/// Rename File Or Folder
		/// if child rows exist then recurs rename all these row relative path
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <param name="newName"></param>
		/// <returns></returns>
		public bool Rename(Project project, string guid, string newName)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Doing
			bool handled = false;

			// Variable Declare
			string oldFullPath = this.GetFullPath(project, guid);
			string newFullPath = oldFullPath;
			// The old extension, taken from the file or folder name only, is kept, so newName is
			// given without one: "Sec\\a.doc" renamed to "b" becomes "Sec\\b.doc".
			string oldExtension = oldFullPath.Substring(oldFullPath.LastIndexOf("\\") + 1);

			// Get the file directory path , then combine new filename
			if (newFullPath.LastIndexOf("\\") != -1)
			{
				newFullPath = newFullPath.Substring(0, newFullPath.LastIndexOf("\\"));
			}

			// Get Old Extension
			if (oldExtension.IndexOf(".") != -1)
			{
				oldExtension = oldExtension.Substring(oldExtension.LastIndexOf("."));
			}
			else
			{
				oldExtension = "";
			}

			newFullPath = newFullPath + "\\" + newName + oldExtension;

			// Both paths must stay inside the working directory
			if (!IsInsideFolder(project.WorkingDirectory, oldFullPath) ||
				!IsInsideFolder(project.WorkingDirectory, newFullPath))
			{
				return false;
			}

			// Set Data Table To Modify
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			// An unknown guid gives an empty old path, which fails the check above, so r holds a
			// row wherever r[0] is used.
			DataRow[] r = dt.Select("序号='" + guid + "'");
			
			if (this.IsValidFolder(project, guid))
			{
				if (project.ProjectFile.FileGuid != guid)
				{
					// 子节点一系列操作
					if (Directory.Exists(newFullPath) == false)
					{
						// 目录重命名
						Directory.Move(oldFullPath, newFullPath);

						// Find The Project And Modify Tree Row Data
						r[0]["相对路径"] = newFullPath.Replace(project.WorkingDirectory + "\\", "");
						// The directory is moved before the table changes, so a failed move leaves
						// the table untouched. Descendant paths are then rewritten under the new
						// name.
						this.RenameFileTreeRow(dt, r[0]);
						handled = true;
					}
				}
				else
				{
					// Project File单独处理
					if (File.Exists(newFullPath) == false)
					{
						// 文件重命名
						File.Move(oldFullPath, newFullPath);

						// Sync Project Project File Name
						project.ProjectFileName = newFullPath.Replace(project.WorkingDirectory + "\\", "");
						handled = true;
					}
				}
			}
			else
			{
				// 单节点重命名操作
				if (File.Exists(newFullPath) == false)
				{
					// 文件重命名
					File.Move(oldFullPath, newFullPath);

					// 单节点 
					r[0]["相对路径"] = newFullPath.Replace(project.WorkingDirectory + "\\", "");
					handled = true;
				}
			}
			
			// return result
			return handled;
		}
		
		/// <summary>
		/// Move Up Selection
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public bool MoveSelectionUp(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Doing 
			bool result = false;

			// Process
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			DataRow[] r1 = dt.Select("序号='" + guid + "'");
			if (r1.Length > 0)
			{
				string parentGuid = r1[0]["父序号"].ToString();
				// The cast requires an int column. The row swaps only with the sibling whose id is
				// exactly one lower, so the first row or a gap in the ids gives false.
				int curSortId = (int)r1[0]["排序号"];
				DataRow[] r2 = dt.Select("父序号='" + parentGuid + "'");
				foreach (DataRow r in r2)
				{
					int sortId = (int)r["排序号"];
					if (sortId == curSortId - 1)
					{
						r1[0]["排序号"] = sortId;
						r["排序号"] = curSortId;
						project.IsChanged = true;
						result = true;
						break;
					}
				}
			}
			dt.AcceptChanges();

			return result;
		}

		/// <summary>
		/// Move Down Selection
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public bool MoveSelectionDown(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Doing 
			bool result = false;

			// Process
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			DataRow[] r1 = dt.Select("序号='" + guid + "'");
			if (r1.Length > 0)
			{
				string parentGuid = r1[0]["父序号"].ToString();
				// Mirror of MoveSelectionUp: swaps with the sibling whose id is exactly one
				// higher; the last row gives false.
				int curSortId = (int)r1[0]["排序号"];
				DataRow[] r2 = dt.Select("父序号='" + parentGuid + "'");
				foreach (DataRow r in r2)
				{
					int sortId = (int)r["排序号"];
					if (sortId == curSortId + 1)
					{
						r1[0]["排序号"] = sortId;
						r["排序号"] = curSortId;
						project.IsChanged = true;
						result = true;
						break;
					}
				}
			}
			dt.AcceptChanges();

			return result;
		}

		/// <summary>
		/// Add New folder under A special Folder
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool AddFolder(Project project, string guid, string name)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Doing
			bool result = false;
			
			if (IsValidName(project, guid, name))
			{
				// Create Directory
				string fullPath = "";
				// For the root, GetFullPath would return the project file path, so the working
				// directory is used directly.
				if (project.ProjectFile.FileGuid == guid)
				{
					fullPath = project.WorkingDirectory + "\\" + name;
				}
				else
				{
					fullPath = this.GetFullPath(project, guid) + "\\" + name;
				}

				if (!IsInsideFolder(project.WorkingDirectory, fullPath))
				{
					return false;
				}

				// Create
				Directory.CreateDirectory(fullPath);
				
				// Insert Into Database
				DataTable dt = project.ProjectFile.Tables["投标文件表"];
				DataRow[] siblingRows = dt.Select("父序号='" + guid + "'");
				DataRow row = dt.NewRow();
				row["序号"] = System.Guid.NewGuid().ToString();
				row["父序号"] = guid;
				row["图标号"] = 1;
				// Appends at the end, assuming the sibling ids are already 0..n-1.
				row["排序号"] = siblingRows.Length;
				row["文件类型"] = BidFileType.Folder.ToString();
				row["相对路径"] = fullPath.Replace(project.WorkingDirectory + "\\", "");
				row["备注"] = "";
				dt.Rows.Add(row);
				dt.AcceptChanges();

				// return
				result = true;
			}

			// return result
			return result;
		}

		/// <summary>
		/// Remove A Folder Together With All Its Content
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public bool RemoveFolder(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Doing
			bool result = false;
			if (this.IsValidFolder(project, guid))
			{
				// Skip Project File
				if (project.ProjectFile.FileGuid != guid)
				{
					DataTable dt = project.ProjectFile.Tables["投标文件表"];
					DataRow[] r = dt.Select("序号='" + guid + "'");
					for (int i = 0; i < r.Length; i++)
					{
						string parentId = r[i]["父序号"].ToString();				
						string fullPath = project.WorkingDirectory + "\\" + r[i]["相对路径"].ToString();
						// A row is removed only when its directory still exists on disk. The
						// directory goes first, then the subtree rows, then the remaining siblings
						// are renumbered.
						if (IsInsideFolder(project.WorkingDirectory, fullPath) && Directory.Exists(fullPath))
						{
							Directory.Delete(fullPath, true);
							this.RemoveFileTreeRow(dt, r[i]);
							this.BuildSortId(dt, parentId);
							result = true;
						}
					}
					dt.AcceptChanges();
				}
			}

			return result;
		}


		/// <summary>
		/// Copy A Doc Under A Selection Folder
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <param name="tmplName"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool AddDocument(Project project, string guid, string tmplName, string name)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Doing
			bool result = false;
			// get src file type, then plus extension
			string extension = "";
			if (tmplName.LastIndexOf(".") != -1)
			{
				extension = tmplName.Substring(tmplName.LastIndexOf("."));
			}
			// The extension comes from the template: template "T\\cover.doc" with name "Cover"
			// gives "Cover.doc".
			name = name + extension;

			// 验证文件名是否重复命名，同时测试模板文件是否存在
			if (IsValidName(project, guid, name) && File.Exists(tmplName))
			{
				// 如果是工程文件，复制到工程项目目录下，否则复制到选择节点目录下
				string fullPath = "";
				if (project.ProjectFile.FileGuid == guid)
				{
					fullPath = project.WorkingDirectory + "\\" + name;
				}
				else
				{
					fullPath = this.GetFullPath(project, guid) + "\\" + name;
				}

				if (!IsInsideFolder(project.WorkingDirectory, fullPath))
				{
					return false;
				}

				// get file type
				BidFileType t = GetFileType(name);
				
				// 如果是模板直接创建，如果从其他文件copy则是复制
				if( tmplName != fullPath)
				{
					File.Copy(tmplName, fullPath, true);
				}

				DataTable dt = project.ProjectFile.Tables["投标文件表"];
				DataRow[] siblingRows = dt.Select("父序号='" + guid + "'");
				DataRow row = dt.NewRow();
				row["序号"] = System.Guid.NewGuid().ToString();
				row["父序号"] = guid;
				// The icon number is the numeric value of the file type.
				row["图标号"] = (int)t;
				row["排序号"] = siblingRows.Length;
				row["文件类型"] = t.ToString();
				row["相对路径"] = fullPath.Replace(project.WorkingDirectory + "\\", "");
				row["备注"] = "";
				dt.Rows.Add(row);
				dt.AcceptChanges();

				// Handled
				result = true;
			}

			// return result
			return result;
		}

		/// <summary>
		/// Remove A Doc Under A parent Folder
		/// </summary>
		/// <param name="project"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public bool RemoveDocument(Project project, string guid)
		{
			// Validation Check
			if (project == null || project.ProjectFile == null) return false;

			// Can not remove folder by this function
			if (this.IsValidFolder(project, guid))
			{
				return false;
			}

			// Doing
			bool result = false;
			DataTable dt = project.ProjectFile.Tables["投标文件表"];
			DataRow[] r = dt.Select("序号='" + guid + "'");
			for (int i = 0; i < r.Length; i++)
			{
				string parentId = r[i]["父序号"].ToString();				
				string fullPath = project.WorkingDirectory + "\\" + r[i]["相对路径"].ToString();

				// Delete Direct
				if (IsInsideFolder(project.WorkingDirectory, fullPath) && File.Exists(fullPath))
				{
					File.Delete(fullPath);

					// Remove File Info
					r[i].Delete();
					// The deleted row is not yet accepted, but the view's default row-state filter
					// leaves it out, so only the remaining siblings are renumbered.
					this.BuildSortId(dt, parentId);
					result = true;
				}
			}
			dt.AcceptChanges();

			// handled
			return result;
		}

		/// <summary>
		/// Clear Documents In Project File  Not Include Project File
		/// </summary>
		/// <returns></returns>
		public bool ClearDocuments()
		{
			return true;
		}

		#endregion
		

	}
}
