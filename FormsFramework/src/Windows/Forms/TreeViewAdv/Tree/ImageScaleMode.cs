namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// ImageScaleMode
  /// </summary>
  public enum ImageScaleMode
  {
    /// <summary>
    /// Clip
    /// </summary>
    Clip,

    /// <summary>
    /// Fit
    /// </summary>
    Fit,

    /// <summary>
    /// ScaleDown
    /// </summary>
    ScaleDown,

    /// <summary>
    /// ScaleUp
    /// </summary>
    ScaleUp,

    /// <summary>
    /// AlwaysScale
    /// </summary>
    AlwaysScale
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
