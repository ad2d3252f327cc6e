namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// Incremental search mode determines when and how incremental search will be started.
  /// </summary>
  public enum IncrementalSearchMode
  { 
    /// <summary>
    /// Disable incremental search.
    /// </summary>
    None,
    /// <summary>
    /// Incremental search behaviour will be same as in Windows Forms TreeView,
    /// wait for a while, accumulate input, and then jump to the nearest node.
    /// </summary>
    Standard,
    /// <summary>
    /// Continuously jump to the nearest node as keys pressed.
    /// </summary>
    Continuous
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
