/*
 * Stores a product key entered in the activation dialog. On OK with a non-empty key, the key file
 * under the application root is made writable if needed. The file is then overwritten with the key
 * and marked read-only again. Finally, the Help menu's register command is disabled.
 */
using System;
using System.Windows.Forms;
using CyvaNo.Command;
using CyteLix.App.Register;
using CyvaNo.SystemTracer;

namespace CyteLix.App
{
 /// <summary>
 /// “产品激活”命令 
 /// </summary>
 [System.ComponentModel.DesignerCategory("Code")]
 public class HelpRegisterCommand : Command
 {
  #region 成员
  /// <summary>
  /// 父窗体
  /// </summary>
  private MainForm _parent = null;
  #endregion

  #region 方法
  /// <summary>
  /// 执行命令
  /// </summary>
  public override void Execute()
  {
   RegisterForm dlgRegister = new RegisterForm(_parent);
   if (dlgRegister.ShowDialog() == DialogResult.OK)
   {
    string product = dlgRegister.ProductKey;
    // A null or empty key leaves the key file untouched.
    if (product == null || product == String.Empty) return;
    string strKeyFile = TracerConfiguration.AppRoot + 
     "\\" + AppConfiguration.KeyFile;
    if (System.IO.File.Exists(strKeyFile) == true)
    {
     // 文件已经存在
     // 首先将只读属性去除
     if ((System.IO.File.GetAttributes(strKeyFile) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
     {
      // XOR clears the ReadOnly bit here, because the check above has shown it is set; for
      // example, ReadOnly|Archive becomes Archive.
      System.IO.File.SetAttributes(strKeyFile, System.IO.File.GetAttributes(strKeyFile) ^ System.IO.FileAttributes.ReadOnly);
     }
    }
    // 写入文件
    System.IO.StreamWriter f = new System.IO.StreamWriter(strKeyFile, false);
    f.Write(product);
    f.Close();

    // 重置Windoid只读属性
    System.IO.File.SetAttributes(strKeyFile, System.IO.File.GetAttributes(strKeyFile) | System.IO.FileAttributes.ReadOnly);

    _parent.CommandManager.HelpRegister.Command = null;
   }
  }
  #endregion

  #region 构造方法
  /// <summary>
  /// 构造方法
  /// </summary>
  /// <param name="parent">父窗体</param>
  public HelpRegisterCommand(MainForm parent)
  {
   _parent = parent;
  }
  #endregion
 }
}
