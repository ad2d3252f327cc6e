using System;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// TreeSelectionMode
  /// </summary>
  public enum TreeSelectionMode
  {
    /// <summary>
    /// Allows selection of a single tree node.
    /// </summary>
    Single,

    /// <summary>
    /// Allows multiple tree node selection.
    /// </summary>
    Multi,

    /// <summary>
    /// Multi select with restriction: all selected nodes must have the same parent.
    /// </summary>
    MultiSameParent
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
