using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// Interface IToolTipProvider
  /// </summary>
  public interface IToolTipProvider
  {
    /// <summary>
    /// Returns tool tip of a specified node
    /// </summary>
    /// <param name="node">The node</param>
    /// <param name="nodeControl">NodeControl at mouse position</param>
    /// <returns>Tool tip string</returns>
    string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);

  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
