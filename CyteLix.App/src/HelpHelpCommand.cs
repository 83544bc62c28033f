/*
 * Opens the application's CHM help file, located under the application root, through the HtmlHelp
 * API, and logs any exception the call raises.
 */
using System;
using CyvaNo.Command;
using CyvaNo.Win32.API;
using CyvaNo.Win32.Struct;
using CyvaNo.SystemTracer;

namespace CyteLix.App
{
 /// <summary>
 /// “帮助”命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class HelpHelpCommand : Command
 {
  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  public override void Execute()
  {
   // 获取帮助文件CHM路径
   string helpFile = TracerConfiguration.AppRoot + "\\" + AppConfiguration.HelpFile;
   // An empty query structure is created because the API takes it by reference.
   HH_FTS_QUERY hhQuery = new HH_FTS_QUERY();
   try
   {
    // 执行API函数
    HHCtrl.HtmlHelp(0, helpFile, 1, ref hhQuery);
   }
   catch (System.Exception e)
   {
    TracerLog.WriteError(e.Message);
   }
  }
  #endregion
 }
}
