/*
 * Opens a saved project file chosen in a file dialog, after closing any current project; a
 * cancelled close stops the command. The chosen path is normalised and passed to
 * ProjectManager.Open, and the result becomes TheProject. The workspace and both explorers are
 * then attached and notified, and Close, SaveAs and SaveAsTemplate are enabled. Failures are
 * logged and reported on the status bar, and the dialog is disposed whether or not a file was
 * chosen.
 */
using System;
using System.Windows.Forms;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyvaNo.CustomUI;
using CyteLix.Services;
using CyteLix.Objects;

namespace CyteLix.App
{
 /// <summary>
 /// “打开文件” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileOpenCommand : Command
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
   if (_mainForm.TheProject != null)
    return;
   // 打开文件对话框
   OpenFileDialog fileDialog = new OpenFileDialog();
   // Only .bbp files are listed, and CheckFileExists makes the dialog refuse names that do not
   // exist.
   fileDialog.Filter = "标书项目(*.bbp)|*.bbp";
   fileDialog.CheckFileExists = true;
   fileDialog.Title = "打开标书项目";
   if (fileDialog.ShowDialog() == DialogResult.OK)
   {
    // Forward slashes become backslashes, for example "D:/Bids/a.bbp" becomes "D:\Bids\a.bbp",
    // which matches the backslash-joined paths used elsewhere.
    string projectPath = fileDialog.FileName.Replace('/', '\\');
    _mainForm.GetMessenger().Broadcast("正在打开项目文件:" + projectPath + ",请稍候...", MessageType.Simple);
    try
    {
     _mainForm.Refresh();
     // 调用业务逻辑打开项目
     ProjectManager prjManager = new ProjectManager();
     _mainForm.TheProject = prjManager.Open(projectPath);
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
     cmdManager.FileSaveAsTemplate.Command =
      new FileSaveAsTemplateCommand(_mainForm);
     cmdManager.Refresh();
    }
    catch (System.Exception e)
    {
     TracerLog.WriteError(this.GetType().FullName + " " + e.Message);
     _mainForm.GetMessenger().Broadcast("发生意外错误:" + e.Message + ", 错误信息已经被写到运行日志", MessageType.Simple);
    }
    // This runs after both success and failure.
    _mainForm.GetMessenger().Broadcast("就绪", MessageType.Simple);
   }
   fileDialog.Dispose();
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  public FileOpenCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion
 }
}
