/*
 * A DataGrid that divides its width evenly among the columns of its first table style. It also
 * hides the horizontal scroll bar and commits cell edits whenever the current cell changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CyvaNo.CommonCtrl.Controls;

namespace CyteLix.App
{
 /// <summary>
 /// 属性DataGrid
 /// </summary>
 [DesignerCategory("Code")]
 public class PropertyDataGrid : DataGrid
 {
  #region 构造函数
  public PropertyDataGrid()
   : base()
  {
   base.HorizScrollBar.Size = new System.Drawing.Size(0, 0);  //去除滚动条
  }
  #endregion

  #region 重载方法和成员
  public void UpdateGrid()
  {
   if (base.TableStyles.Count > 0)
   {
    foreach (DataGridColumnStyle ds in base.TableStyles[0].GridColumnStyles)
    {
     // This uses integer division: a 301-pixel grid with 3 columns gives each column 100 pixels.
     // Nothing happens when there are no table styles.
     ds.Width = base.Size.Width / base.TableStyles[0].GridColumnStyles.Count;
    }
   }
  }
  /// <summary>
  /// 尺寸改变响应
  /// </summary>
  /// <param name="e">触发参数</param>
  protected override void OnSizeChanged(EventArgs e)
  {
   if (base.TableStyles.Count > 0)
   {
    foreach (DataGridColumnStyle ds in base.TableStyles[0].GridColumnStyles)
    {
     ds.Width = base.Size.Width / base.TableStyles[0].GridColumnStyles.Count;
    }
   }
   base.OnSizeChanged(e);
  }
  /// <summary>
  /// 单元格变化响应
  /// </summary>
  /// <param name="e">触发参数</param>
  protected override void OnCurrentCellChanged(EventArgs e)
  {
   BindingManagerBase bb = this.BindingContext[base.DataSource, base.DataMember];
   if (bb != null)
   {
    // Commits the pending edit so the value typed into the old cell reaches the data source.
    bb.EndCurrentEdit();
   }
   base.OnCurrentCellChanged(e);
  }
  #endregion
 }
}
