namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// Prefered position when calling BeginEdit.
  /// </summary>
  public enum NodePosition
  {
    /// <summary>
    /// Edit a node, preserves current position.
    /// </summary>
    Inside,
    
    /// <summary>
    /// Use this position when you add a new node
    /// and want to edit its text.
    /// </summary>
    Before,
    
    /// <summary>
    /// Not implemented yet, it is better to use Before.
    /// </summary>
    After
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
