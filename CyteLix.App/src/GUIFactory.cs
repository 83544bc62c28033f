using CyvaNo.Command;
using CyvaNo.Command.Controls;
using CyvaNo.CommonCtrl.Controls;
using System.Windows.Forms;

namespace CyteLix.App
{
 /// <summary>
 /// GUI部件抽象工厂类定义
 /// </summary>
 public abstract class GUIFactory
 {
  /// <summary>
  /// Each subclass supplies one visual style of these widgets. PlainGUIFactory returns null for
  /// some of them, so callers must check each result before use.
  /// </summary>
  public abstract CommandBar CreateCommandBar();
  /// <summary>
  /// 创建命令菜单组件抽象方法
  /// </summary>
  /// <returns></returns>
  public abstract CommandMenu CreateCommandMenu();
  /// <summary>
  /// 创建标签栏抽象方法
  /// </summary>
  /// <returns></returns>
  public abstract TabWidget CreateTabWidget();
  /// <summary>
  /// 创建状态栏抽象方法
  /// </summary>
  /// <returns></returns>
  public abstract StatusBar CreateStatusBar();
  /// <summary>
  /// 创建按钮抽象方式
  /// </summary>
  /// <returns></returns>
  public abstract InertButton CreateInertButton();
  /// <summary>
  /// The column factories let a grid use the style-specific text column, for example one with a
  /// right-click command menu.
  /// </summary>
  public abstract DataGridTextBoxColumn CreateDataGridTextBoxColumn();
  public abstract DataGridBoolColumn CreateDataGridBoolColumn();
 }
}
