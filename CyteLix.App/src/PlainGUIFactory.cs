using CyvaNo.Command;
using CyvaNo.Command.Controls;

using CyvaNo.CommonCtrl.Controls;
using System.Windows.Forms;
namespace CyteLix.App
{
 /// <summary>
 /// GUI组件工厂类－标准风格
 /// </summary>
 public class PlainGUIFactory : GUIFactory
 {
  /// <summary>
  ///  创建命令栏
  /// </summary>
  /// <returns></returns>
  public override CommandBar CreateCommandBar()
  {
   return new PlainCommandBar();
  }
  /// <summary>
  /// 创建命令菜单组件标准风格
  /// </summary>
  /// <returns></returns>
  public override CommandMenu CreateCommandMenu()
  {
   return new PlainCommandMenu();
  }
  /// <summary>
  /// 创建标签栏标准风格
  /// </summary>
  /// <returns></returns>
  public override TabWidget CreateTabWidget()
  {
   // The plain style has no tab widget. Callers get null and must not rely on tabs under this
   // factory.
   return null;
  }

  /// <summary>
  /// 创建状态栏标准风格
  /// </summary>
  /// <returns></returns>
  public override StatusBar CreateStatusBar()
  {
   // The plain status bar is the base StatusBar itself.
   return new StatusBar();
  }

  /// <summary>
  ///  创建按钮
  /// </summary>
  /// <returns></returns>
  public override InertButton CreateInertButton()
  {
   // Also null, because this style has no inert button.
   return null;
  }

  public override DataGridTextBoxColumn CreateDataGridTextBoxColumn()
  {
   return new DataGridTextBoxColumn();
  }
  public override DataGridBoolColumn CreateDataGridBoolColumn()
  {
   return new DataGridBoolColumn();
  }

 }
}
