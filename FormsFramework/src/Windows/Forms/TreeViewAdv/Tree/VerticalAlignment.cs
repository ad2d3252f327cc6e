namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// VerticalAlignment
  /// </summary>
  public enum VerticalAlignment
  {
    /// <summary>
    /// Top
    /// </summary>
    Top,

    /// <summary>
    /// Bottom
    /// </summary>
    Bottom,

    /// <summary>
    /// Center
    /// </summary>
    Center
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
