/*
 * Exits the application. When a project is open, it first runs the close command so unsaved
 * changes can be saved or discarded.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CyvaNo.Command;
using CyteLix.Services;

namespace CyteLix.App
{
 /// <summary>
 /// “退出程序” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class FileExitCommand : Command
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
    // Because null is passed, choosing Cancel in the save prompt cannot stop the exit; Close runs
    // next in every case.
    Command command = new FileCloseCommand(_mainForm, null);
    command.Execute();
   }
   _mainForm.Close();
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  public FileExitCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion
 }
}
