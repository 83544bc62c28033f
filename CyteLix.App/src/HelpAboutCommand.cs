using CyvaNo.Command;

namespace CyteLix.App
{
 /// <summary>
 /// “关于” 命令
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class HelpAboutCommand : Command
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
   AboutForm aboutForm = new AboutForm(_mainForm);
   // The key is checked each time, so the dialog reflects a key stored earlier in this session.
   aboutForm.Registered = _mainForm.ValidateKey();
   aboutForm.ShowDialog(_mainForm);
   aboutForm.Dispose();
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="mainForm">命令引用主窗体</param>
  public HelpAboutCommand(MainForm mainForm)
  {
   _mainForm = mainForm;
  }
  #endregion
 }
}
