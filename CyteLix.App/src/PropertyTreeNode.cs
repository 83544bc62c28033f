using System.Windows.Forms;
using CyteLix.Objects;

namespace CyteLix.App
{
 /// <summary>
 /// 属性文件的树节点
 /// </summary>
 public class PropertyTreeNode : TreeNode
 {
  #region 成员
  /// <summary>
  /// 属性文件对象
  /// </summary>
  private PropertyBase _property;
  #endregion

  #region 构造函数
  /// <summary>
  /// Every constructor runs InternalConstruct, so each node starts with no property object
  /// whichever base constructor is used.
  /// </summary>
  public PropertyTreeNode()
   : base()
  {
   // 初始化
   this.InternalConstruct();
  }
  /// <summary>
  /// 构造函数
  /// </summary>
  /// <param name="text"></param>
  public PropertyTreeNode(string text)
   : base(text)
  {
   // 初始化
   this.InternalConstruct();
  }
  /// <summary>
  /// 构造函数
  /// </summary>
  /// <param name="text"></param>
  /// <param name="imageIndex"></param>
  /// <param name="selectedImageIndex"></param>
  public PropertyTreeNode(string text, int imageIndex, int selectedImageIndex)
   : base(text, imageIndex, selectedImageIndex)
  {
   // 初始化
   this.InternalConstruct();
  }
  /// <summary>
  /// 初始化
  /// </summary>
  private void InternalConstruct()
  {
   _property = null;
  }
  #endregion

  #region 属性
  /// <summary>
  /// 属性文件对象
  /// </summary>
  public PropertyBase Property
  {
   // The node only holds a reference. It may be null, so readers must check it before use.
   set
   {
    _property = value;
   }
   get
   {
    return _property;
   }
  }
  #endregion
 }
}
