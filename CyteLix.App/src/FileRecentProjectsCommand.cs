using CyvaNo.Command;

namespace CyteLix.App
{
 /// <summary>
 /// “打开最近工程” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileRecentProjectsCommand :  Command
 {
  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  public override void Execute()
  {

  }
  #endregion
 }
}
