using CyvaNo.Command;
using CyteLix.Services;

namespace CyteLix.App
{
 /// <summary>
 /// “信息查找”命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class EditFindCommand : Command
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
   // The find form is shown modeless, so Execute returns at once and the main form stays usable.
   FindForm findForm = new FindForm(_mainForm,_guid);
   findForm.Show();
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  /// <param name="guid">执行命令上下文</param>
  public EditFindCommand(MainForm mainForm, string guid)
  {
   _mainForm = mainForm;
   _guid = guid;
  }
  #endregion
 }
}
