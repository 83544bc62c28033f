/*
 * Writes the open project's data to its file and greys out the Save command. The XML is written
 * only when IsChanged is set, and the flag is cleared after a successful write. A failure is
 * logged and shown in a message box, and the flag stays set.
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
 /// “保存工程文件”命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileSaveCommand : Command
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
   try
   {
    if (_mainForm.TheProject != null)
    {
     if (_mainForm.TheProject.IsChanged)
     {
      XmlFileManager xmlFileMgr = new XmlFileManager();
      xmlFileMgr.Save(_mainForm.TheProject.ProjectFile, 
       _mainForm.TheProject.WorkingDirectory + "\\" + _mainForm.TheProject.ProjectFileName);
      //保存工程后 IsChanged设为false
      _mainForm.TheProject.IsChanged = false;
     }
     //“保存文件”命令项置灰
     CommandManager cmdManager = _mainForm.CommandManager;
     // Save is disabled even when nothing was written, because either way the project now matches
     // its file.
     cmdManager.FileSave.Command = null;
     cmdManager.Refresh();
    }
   }
   catch (System.Exception e)
   {
    TracerLog.WriteError(this.GetType().FullName + " " + e.Message);
    MessageBox.Show(_mainForm, "项目保存失败：" + e.Message, "保存项目", MessageBoxButtons.OK, MessageBoxIcon.Error);
   }
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  public FileSaveCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion

 }
}
