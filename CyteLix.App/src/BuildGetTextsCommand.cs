/*
 * Reads the field text out of each document under a project node into the project data. It first
 * shows the project info view, then gets the document ids from ProjectManager and asks for
 * confirmation above a threshold. Each document is opened, and the brace-delimited texts found in
 * it are passed to SetProjectInfo. Because the project data has changed, the Save command is
 * enabled at the end. Any exception is logged, and the status bar returns to ready.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyvaNo.CustomUI;
using CyteLix.Objects;
using CyteLix.Services;

namespace CyteLix.App
{
 /// <summary>
 /// “检索文档信息”命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class BuildGetTextsCommand :  Command
 {
  #region 成员
  /// <summary>
  /// 检索警告线----多于8个文档时警告
  /// </summary>
  private const int _warnningCount = 8;
  /// <summary>
  /// 命令引用主窗体
  /// </summary>
  private MainForm _mainForm;
  /// <summary>
  /// 执行命令上下文
  /// </summary>
  private string _guid;
  #endregion

  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  public override void Execute()
  {
   _mainForm.GetMessenger().Broadcast("正在获取文档中的信息字段,请稍候...", MessageType.Simple);
   try
   {
    //首先打开工程文件视窗
    Command cmdViewProject = new ViewProjectInfoExplorerCommand(_mainForm);
    cmdViewProject.Execute();
    
    WindowManager winMgr = _mainForm.WindowManager;
    ProjectManager projManager = new ProjectManager();
    //获取文档列表
    ArrayList child = projManager.GetFileGuids(_mainForm.TheProject, _guid);
    int fileCount = child.Count;
    // The test is strictly greater: 8 documents run silently, while 9 bring up the Yes/No prompt
    // showing the count.
    if (fileCount > _warnningCount)
    {
     DialogResult result = MessageBox.Show(_mainForm,
			  "将要对" + fileCount + "个文档进行搜索，可能要花费较长的时间。是否要继续？", "检索文档信息",
      MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
     if (result == DialogResult.No)
     {
      _mainForm.GetMessenger().Broadcast("就绪", MessageType.Simple);
      return;
     }
    }
    foreach (string strGuid in child)
    {
     // 逐个文档进行操作
     // 打开文档
     Command cmdOpenDoc = new ViewOpenCommand(_mainForm, strGuid);
     cmdOpenDoc.Execute();
     // 在Word文档中查找所有的信息字段
     string beginFieldBlock = "{";
     string endFieldBlock = "}";
     // The search runs on the workspace's WordSheet, which is why each document is opened through
     // ViewOpenCommand just before it.
     ArrayList textStartEnd = winMgr.Workspace.WordSheet.GetDocumentTexts(beginFieldBlock, endFieldBlock);
     // 保存信息到项目文件
     projManager.SetProjectInfo(_mainForm.TheProject,textStartEnd);       
    }
    // If any document throws, this step is skipped, because the catch jumps past it and Save stays
    // as it was.
    CommandManager cmdManager = _mainForm.CommandManager;
    //“保存文件”命令项激活
    cmdManager.FileSave.Command = new FileSaveCommand(_mainForm);
    cmdManager.Refresh();
   }
   catch (System.Exception e)
   {
    TracerLog.WriteError(this.GetType().FullName + " " + e.Message);
   }
   _mainForm.GetMessenger().Broadcast("就绪", MessageType.Simple);
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  /// <param name="guid">执行命令上下文</param>
  public BuildGetTextsCommand(MainForm mainForm, string guid)
  {
   _mainForm = mainForm;
   _guid = guid;
  }
  #endregion
 }
}
