/*
 * Closes the open project, offering to save it first. When there are unsaved changes, the user
 * picks Yes (save, then close), No (discard) or Cancel. Cancel returns with TheProject still set,
 * and cancels the form-closing event if one was passed in. Otherwise the project reference is
 * cleared, the three views are refreshed and every project-dependent menu command is disabled. The
 * new and open commands check TheProject afterwards to see whether the close went through.
 */
using System.Windows.Forms;
using System.ComponentModel;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Services;
using CyteLix.Objects;


namespace CyteLix.App
{
 /// <summary>
 /// “关闭文件” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileCloseCommand : Command
 {
  #region 成员
  /// <summary>
  /// 命令引用主窗体
  /// </summary>
  private MainForm _mainForm;
  /// <summary>
  /// 触发窗体关闭事件，退出命令
  /// </summary>
  private CancelEventArgs _args;
  #endregion

  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  public override void Execute()
  {
   if (_mainForm.TheProject.IsChanged)
   {
    // 弹出对话框，提示进行修改保存
    DialogResult result = MessageBox.Show("是否要保存对项目 \"" + _mainForm.TheProject.ProjectFileName + "\" 的修改", "项目信息", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
    if(result == DialogResult.Cancel)
    {
     // The other commands pass null here, and then there is no event to cancel.
     if (_args != null)
     {
      _args.Cancel = true;
     }
     return;
    }
    else if(result == DialogResult.Yes)
    {
     // 执行保存命令
     Command command = new FileSaveCommand(_mainForm);
     command.Execute();
    }
   }   
   // The project is cleared before the views refresh, so they refresh after it is gone.
   _mainForm.TheProject = null;

   // 刷新视图
   WindowManager winMgr = _mainForm.WindowManager;
   winMgr.ProjectDocExplorer.RefreshTreeView();
   winMgr.ProjectInfoExplorer.RefreshDataGrid();
   winMgr.Workspace.RefreshEditors();

   // 更新命令菜单
   CommandManager cmdManager = _mainForm.CommandManager;
   // A null command greys out its menu item, and the Refresh call at the end applies all of these
   // changes together.
   cmdManager.FileClose.Command  = null;
   cmdManager.FileSave.Command = null;
   cmdManager.FileSaveAs.Command = null;
   cmdManager.FileSaveAsTemplate.Command = null;
   cmdManager.EditCut.Command  = null;
   cmdManager.EditCopy.Command = null;
   cmdManager.EditPaste.Command  = null;
   cmdManager.EditDelete.Command = null;
   cmdManager.EditRename.Command = null;
   cmdManager.EditFind.Command = null;
   cmdManager.EditMoveSelectionUp.Command = null;
   cmdManager.EditMoveSelectionDown.Command = null;
   cmdManager.ViewOpen.Command  = null;
   cmdManager.ProjectAddNewFile.Command = null;
   cmdManager.ProjectAddExistingFile.Command = null;
   cmdManager.ProjectAddNewFolder.Command = null;
   cmdManager.BuildSetTexts.Command = null;
   cmdManager.BuildGetTexts.Command = null;
   cmdManager.BuildClearMarks.Command = null;
   cmdManager.Refresh();
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  /// <param name="args">GUI触发时带来的环境信息</param>
  public FileCloseCommand(MainForm mainForm, CancelEventArgs args)
  {
   _mainForm = mainForm;
   _args = args;
  }
  #endregion
 }
}
