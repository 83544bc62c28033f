/*
 * Moves the selected document one place up in the project. ProjectManager reorders the project
 * data first, then the document tree repeats the move. The Save command is enabled because the
 * project has changed. Any exception is logged; if the data move throws, the tree and the menu are
 * left as they were.
 */
using System;
using System.Windows.Forms;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Services;

namespace CyteLix.App
{
 /// <summary>
 /// 文档调序上移命令  
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class EditMoveSelectionUpCommand : Command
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
   try
   {
    // 上移该节点
    ProjectManager projManager = new ProjectManager();
    // 更新文件对象
    projManager.MoveSelectionUp(_mainForm.TheProject, _guid);
    // 更新视图效果
    WindowManager winMgr = _mainForm.WindowManager;
    // This runs after the data move, so the tree only changes once the project data has taken the
    // new order.
    winMgr.ProjectDocExplorer.MoveSelectionUp();
    // 更新命令菜单
    CommandManager cmdManager = _mainForm.CommandManager;
    //“保存文件”命令项激活
    cmdManager.FileSave.Command = new FileSaveCommand(_mainForm);
    cmdManager.Refresh();
   }
   catch (System.Exception e)
   {
    TracerLog.WriteError(this.GetType().FullName + " " + e.Message);
   }
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  /// <param name="guid">执行命令上下文</param>
  public EditMoveSelectionUpCommand(MainForm mainForm, string guid)
  {
   _mainForm = mainForm;
   _guid = guid;
  }
  #endregion
 }
}
