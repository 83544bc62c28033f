/*
 * Saves the open project under a new name by building a fresh project from the current one. The
 * user picks a target in a save dialog. The current project file, saved first if it has changed,
 * serves as the template for ProjectManager.Create at the chosen path. The new project replaces
 * TheProject, the views are attached and notified, and Close and SaveAs are bound again. Errors
 * are logged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Services;
using CyteLix.Objects;

namespace CyteLix.App
{
 /// <summary>
 /// “另存工程文件” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileSaveAsCommand : Command
 {
  #region 成员
  /// <summary>
  /// 命令引用主窗体
  /// </summary>
  private MainForm _mainForm;
  #endregion

  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  public override void Execute()
  {
   // With no open project there is nothing to copy, so the dialog is never shown.
   if (_mainForm.TheProject == null)
    return;
   SaveFileDialog fileDialog = new SaveFileDialog();
   fileDialog.Filter = "标书项目名称(*.*)|*.*";
   fileDialog.CheckFileExists = false;
   fileDialog.Title = "另存标书项目";
   if (fileDialog.ShowDialog() == DialogResult.OK)
   {
    try
    {
     _mainForm.Refresh();
     // 调用业务逻辑另存项目
     string projectPath = fileDialog.FileName.Replace('/', '\\');
     // The last path segment names the file: "D:\Bids\Copy" gives "Copy" followed by
     // ProjectFile.ExtName. projectPath itself goes to Create as its first argument, as in the
     // new-project command.
     string projExtFileName = projectPath.Substring(projectPath.LastIndexOf("\\")+1) + ProjectFile.ExtName;
     // The current project file serves as the template, so a new project is built from it; unsaved
     // changes are saved into it first.
     if (_mainForm.TheProject.IsChanged)
      new FileSaveCommand(_mainForm).Execute();
     // This is read before TheProject is replaced, because it has to point at the old project's
     // file.
     string templateName = _mainForm.TheProject.WorkingDirectory + "\\" + _mainForm.TheProject.ProjectFileName;
     ProjectManager projManager = new ProjectManager();
     _mainForm.TheProject = projManager.Create(projectPath, projExtFileName, templateName);

     // 进行视图关联
     WindowManager winMgr = _mainForm.WindowManager;
     _mainForm.TheProject.Attach(winMgr.Workspace);
     _mainForm.TheProject.Attach(winMgr.ProjectDocExplorer);
     _mainForm.TheProject.Attach(winMgr.ProjectInfoExplorer);
     _mainForm.TheProject.Notify();

     // 更新菜单
     CommandManager cmdManager = _mainForm.CommandManager;
     cmdManager.FileClose.Command = new FileCloseCommand(_mainForm, null);
     cmdManager.FileSaveAs.Command = new FileSaveAsCommand(_mainForm);
     cmdManager.Refresh();
    }
    catch (System.Exception e)
    {
     TracerLog.WriteError(this.GetType().FullName + " " + e.Message);
    }
   }
   fileDialog.Dispose();
  }
  #endregion


  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  public FileSaveAsCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion
 }
}
