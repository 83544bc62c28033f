/*
 * Turns the open project into a template. It builds a template folder path under the application
 * root from the project file name. It also takes the full path of the current project file and the
 * path of the template list. All four values go to ProjectManager.SaveAsTemplate, and any
 * exception is logged.
 */
using System;
using System.Windows.Forms;
using CyvaNo.Command;
using CyvaNo.SystemTracer;
using CyteLix.Objects;
using CyteLix.Services;

namespace CyteLix.App
{
 /// <summary>
 /// “项目另存为模板” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileSaveAsTemplateCommand : Command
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
   if (_mainForm.TheProject == null)
    return;
   try
   {
    _mainForm.Refresh();
    // 生成的模板目录
    string path = _mainForm.TheProject.ProjectFileName;
    // The extension is cut off at the last dot, so "Bid.bbp" gives a folder named "Bid" under the
    // template directory. A name without a dot makes Substring throw, and the catch logs it.
    string templatePath = TracerConfiguration.AppRoot + "\\"
     + AppConfiguration.TemplateDirectory + "\\" + 
     path.Substring(0,path.LastIndexOf("."));
    // 设置工程目录
    string projectPaht = _mainForm.TheProject.WorkingDirectory
     + "\\" + _mainForm.TheProject.ProjectFileName;
    // 设置模板工程目录
    string templateProjectPath = TracerConfiguration.AppRoot + "\\" + AppConfiguration.TemplateProjectList;
    // 调用业务逻辑产生模板
    ProjectManager projManager = new ProjectManager();
    projManager.SaveAsTemplate(templatePath, path, projectPaht, templateProjectPath);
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
  public FileSaveAsTemplateCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion
 }
}
