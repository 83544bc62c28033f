/*
 * Concrete factory for the .NET-style controls. The Create methods return new Net-prefixed command
 * bars, menus, tab widgets, status bars, buttons and text box columns. The check box column is the
 * standard DataGridBoolColumn, the same type the plain factory returns.
 */
using CyvaNo.Command;
using CyvaNo.Command.Controls;

using CyvaNo.CommonCtrl.Controls;
using System.Windows.Forms;

namespace CyteLix.App
{
 /// <summary>
 /// GUI组件工厂类-NET风格
 /// </summary>
 public class NetGUIFactory : GUIFactory
 {

  /// <summary>
  ///  创建命令栏
  /// </summary>
  /// <returns></returns>
  public override CommandBar CreateCommandBar()
  {
   return new NetCommandBar();
  }

  /// <summary>
  /// 创建命令菜单组件NET风格
  /// </summary>
  /// <returns></returns>
  public override CommandMenu CreateCommandMenu()
  {
   return new NetCommandMenu();
  }
  /// <summary>
  /// 创建标签栏NET风格
  /// </summary>
  /// <returns></returns>
  public override TabWidget CreateTabWidget()
  {
   return new NetTabWidget();
  }

  /// <summary>
  /// 创建状态栏NET风格
  /// </summary>
  /// <returns></returns>
  public override StatusBar CreateStatusBar()
  {
   return new NetStatusBar();
  }

  /// <summary>
  ///  创建按钮
  /// </summary>
  /// <returns></returns>
  public override InertButton CreateInertButton()
  {
   return new NetInertButton();
  }
  public override DataGridTextBoxColumn CreateDataGridTextBoxColumn()
  {
   // Returns the column that opens a CommandMenu on right-click.
   return new NetDataGridTextBoxColumn();
  }
  public override DataGridBoolColumn CreateDataGridBoolColumn()
  {
   return new DataGridBoolColumn();
  }
 }
}
