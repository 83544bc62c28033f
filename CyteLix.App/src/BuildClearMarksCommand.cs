/*
 * Strips the brace field markers from every document under a project node. Without a valid product
 * key it shows a notice, opens the activation dialog and stops. Otherwise it gets the document ids
 * under _guid from ProjectManager and asks for confirmation when more than one document is
 * affected. It then opens each document through ViewOpenCommand and deletes the "{" and "}"
 * characters from it. Errors are logged, and the status bar is set back to ready afterwards.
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
 /// “清除文档标记”命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class BuildClearMarksCommand : Command
 {
  #region 成员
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
   // Without a valid key, no document is touched: the command returns right after starting the
   // activation dialog.
   if (!_mainForm.ValidateKey())
   {
    // 未用正式密钥激活
    _mainForm.GetMessenger().CallAssistant("产品尚未激活", "由于产品尚未激活,此功能被限制.请执行<帮助菜单的产品激活命令>激活产品", 150, 4000, 200);
    Command command = new HelpRegisterCommand(_mainForm);
    command.Execute();
    return;
   }
   _mainForm.GetMessenger().Broadcast("正在清除文档中的信息标签,请稍候...", MessageType.Simple);
   try
   {
    WindowManager winMgr = _mainForm.WindowManager;
    ProjectManager projManager = new ProjectManager();
    //获取文档列表
    ArrayList child = projManager.GetFileGuids(_mainForm.TheProject, _guid);
    // A single document is processed without asking; two or more need a Yes.
    if(child.Count >1)
    {
     DialogResult result = MessageBox.Show(_mainForm,
      "清除文档中的信息标签后，相关的文档将不再支持信息检索和写入功能，直到再手动加入标签。建议到完成全部工作后再执行该命令。是否要继续？", "清除多个文档的信息标签",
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
     string replaceText = "";

     // Each call removes every occurrence of that brace in the open document, whatever text it
     // belongs to. Opening and closing braces are removed in two separate passes.
     winMgr.Workspace.WordSheet.ReplaceDocumentText(beginFieldBlock, replaceText, false, false);
     winMgr.Workspace.WordSheet.ReplaceDocumentText(endFieldBlock, replaceText, false, false);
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
  /// <param name="guid">执行命令上下文</param>
  public BuildClearMarksCommand(MainForm mainForm, string guid)
  {
   _mainForm = mainForm;
   _guid = guid;
  }
  #endregion
 }
}
