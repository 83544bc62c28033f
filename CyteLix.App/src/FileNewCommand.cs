/*
 * Creates a new project from a dialog. Any open project is closed first, and nothing more happens
 * if it is still open afterwards because the save prompt was cancelled. On OK, ProjectManager
 * builds the project from the chosen location, name and template. The workspace and both explorers
 * are attached and notified, and Close, SaveAs and SaveAsTemplate are enabled.
 */
using System;
using System.Windows.Forms;

using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Services;
using CyteLix.Objects;

namespace CyteLix.App
{
 /// <summary>
 /// “新建文件” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileNewCommand : Command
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
   if (_mainForm.TheProject != null)
   {
    // 将以前的文件关闭
    Command command = new FileCloseCommand(_mainForm, null);
    command.Execute();
   }
   // TheProject is still set only when the close was cancelled.
   if (_mainForm.TheProject != null)
    return;
   try
   {
    // 产生新项目对话框
    NewProjectForm dlgNew = new NewProjectForm(_mainForm);
    if (dlgNew.ShowDialog() == DialogResult.OK)
    {
     _mainForm.Refresh();
     // 调用业务逻辑创建项目
     string projectPath = dlgNew.ProjectLocation + "\\" + dlgNew.ProjectName;
     string projExtFileName = dlgNew.ProjectName + ProjectFile.ExtName;
     ProjectManager projManager = new ProjectManager();
     _mainForm.TheProject = projManager.Create(projectPath, projExtFileName, dlgNew.TemplateName);

     // 进行视图关联
     WindowManager winMgr = _mainForm.WindowManager;
     _mainForm.TheProject.Attach(winMgr.Workspace);
     _mainForm.TheProject.Attach(winMgr.ProjectDocExplorer);
     _mainForm.TheProject.Attach(winMgr.ProjectInfoExplorer);
     // The views are attached before Notify so that each of them receives the new project.
     _mainForm.TheProject.Notify();
     // 更新菜单
     CommandManager cmdManager = _mainForm.CommandManager;
     cmdManager.FileClose.Command = new FileCloseCommand(_mainForm, null);
     cmdManager.FileSaveAs.Command = new FileSaveAsCommand(_mainForm);
     cmdManager.FileSaveAsTemplate.Command =
      new FileSaveAsTemplateCommand(_mainForm);
     cmdManager.Refresh();
    }
    dlgNew.Dispose();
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
  public FileNewCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion
 }
}
