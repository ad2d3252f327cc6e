using System;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// GridLineStyle
  /// </summary>
  [Flags]
  public enum GridLineStyle
  {
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// Horizontal
    /// </summary>
    Horizontal = 1,

    /// <summary>
    /// Vertical
    /// </summary>
    Vertical = 2,

    /// <summary>
    /// HorizontalAndVertical
    /// </summary>
    HorizontalAndVertical = Horizontal | Vertical
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
