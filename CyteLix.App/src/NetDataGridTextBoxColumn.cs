/*
 * A DataGrid text column whose edit box shows an assigned CommandMenu on right-click, in place of
 * the standard text box menu.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CyvaNo.Command;
using CyvaNo.Command.Controls;

namespace CyteLix.App
{
 /// <summary>
 /// 支持属性菜单的DataGridTextBox列
 /// </summary>
 [DesignerCategory("Code")]
 public class NetDataGridTextBoxColumn : DataGridTextBoxColumn
 {
  /// <summary>
  /// 属性菜单
  /// </summary>
  private CommandMenu _contextMenu;

  public NetDataGridTextBoxColumn()
  {
   // 增加右击菜单
   TextBox.ContextMenu = new ContextMenu();
   // The empty ContextMenu set just above takes the place of the text box's default menu, and this
   // handler shows the CommandMenu instead.
   TextBox.MouseUp += new MouseEventHandler(this.TextBox_MouseUp);
   _contextMenu = null;
  }
  /// <summary>
  /// 命令菜单
  /// </summary>
  public CommandMenu ContextMenu
  {
   get
   {
    return _contextMenu;
   }
   set
   {
    _contextMenu = value;
   }
  }
  /// <summary>
  /// 鼠标按购响应
  /// </summary>
  /// <param name="sender">触发事件主题对象</param>
  /// <param name="e">触发事件参数</param>
  private void TextBox_MouseUp(object sender, MouseEventArgs e)
  {
   if (_contextMenu != null)
   {
    TextBox.Capture = true;
    // Mouse coordinates are relative to the text box, so they are converted to screen coordinates
    // before the popup is placed.
    if (e.Button == System.Windows.Forms.MouseButtons.Right)
    {
     // 右鍵
     _contextMenu.TrackPopupMenu(TextBox.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
    }
    TextBox.Capture = false;
   }
  }
 }
}
