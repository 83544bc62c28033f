/*
 * Writes the values in the project's info table into every document under a project node. After
 * the key check, it shows the project info view and removes blank rows from the table. It then
 * reads the "工程信息" table and the document ids and asks for confirmation above a threshold. Each
 * document is opened, and every "{name}" marker in it is replaced with that row's value in braces.
 * Errors are logged, and the status bar returns to ready.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyvaNo.CustomUI;
using CyteLix.Objects;
using CyteLix.Services;

namespace CyteLix.App
{
 /// <summary>
 /// “设置文档信息”命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class BuildSetTextsCommand : Command
 {
  #region 成员
  /// <summary>
  /// 保存警告线----多于10个文档时警告
  /// </summary>
  private const int _warnningCount = 10;
  /// <summary>
  /// 命令引用主窗体
  /// </summary>
  private MainForm _mainForm;
  /// <summary>
  /// 文档标识符
  /// </summary>
  private string _guid;
  #endregion


  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  /// 根据ProjectFileManager文档列表,查找书签文本并替换为信息文本
  public override void Execute()
  {
   // An unactivated product gets a prompt and the activation dialog, and the command ends without
   // writing anything.
   if (!_mainForm.ValidateKey())
   {
    // 未用正式密钥激活
    _mainForm.GetMessenger().CallAssistant("软件需要激活", "激活是免费的.请执行<帮助>菜单的<免费激活产品...>命令。", 150, 4000, 200);
    Command command = new HelpRegisterCommand(_mainForm);
    command.Execute();
    return;
   }
   _mainForm.GetMessenger().Broadcast("正在设置文档中的信息,请稍候...", MessageType.Simple);
   try
   {
    //首先打开工程文件视窗
    Command cmdViewProject = new ViewProjectInfoExplorerCommand(_mainForm);
    cmdViewProject.Execute();
    
    WindowManager winMgr = _mainForm.WindowManager;
    // 获得缺省的信息总表
    ProjectManager projManager = new ProjectManager();
    //去除工程文件信息总表的空白行
    projManager.ClearProjectInfoTableBlankRows(_mainForm.TheProject);
    // 获得“工程信息”字段表
    DataTable fieldTable = _mainForm.TheProject.ProjectFile.Tables["工程信息"];
    //获取文档列表
    ArrayList child = projManager.GetFileGuids(_mainForm.TheProject, _guid);
    int fileCount = child.Count;
    // More than 10 documents (for example 11) ask first; 10 or fewer go ahead directly.
    if (fileCount > _warnningCount)
    {
     DialogResult result = MessageBox.Show(_mainForm,
			  "将要对" + fileCount + "个文档进行信息写入，可能要花费较长的时间。是否要继续？", "检索文档信息",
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
     // 在Word文档中寻找{}文字块并替换
     foreach (DataRow row in fieldTable.Rows)
     {
      // Example: a row with 信息名称 "A" and 信息内容 "B" turns "{A}" into "{B}", so the written value
      // stays inside braces.
      string beginFieldBlock = "{" + row["信息名称"].ToString() + "}";
      string replaceText = "{" + row["信息内容"].ToString() + "}";
      // An empty 信息内容 gives exactly "{}". That row is skipped, so its marker is left in place
      // rather than emptied.
      if (replaceText == "{}")
       continue;
      // 没有必要用空字符串替换，单独进行文档|清除书签处理
      winMgr.Workspace.WordSheet.ReplaceDocumentText(beginFieldBlock, replaceText, false, false);
     }
    }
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
  /// <param name="guid">文档标识符</param>
  public BuildSetTextsCommand(MainForm mainForm, string guid)
  {
   _mainForm = mainForm;
   _guid = guid;
  }
  #endregion
 }
}
