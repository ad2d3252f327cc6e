using System;
using System.Collections;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// Represents model for the TreeViewAdv control.
  /// Implementation of this interface must notify clients about any changes in the tree.
  /// </summary>
  public interface ITreeModel
  {
    /// <summary>
    /// The interface summary requires implementations to raise these for every change in the tree.
    /// The three node events carry TreeModelEventArgs, while StructureChanged carries a
    /// TreePathEventArgs.
    /// </summary>
    event EventHandler<TreeModelEventArgs> NodesChanged;
    event EventHandler<TreeModelEventArgs> NodesInserted;
    event EventHandler<TreeModelEventArgs> NodesRemoved;

    /// <summary>
    /// Occurs when the structure of the tree is changed.
    /// </summary>
    event EventHandler<TreePathEventArgs> StructureChanged;

    /// <summary>
    /// Gets the child array of object
    /// </summary>
    /// <param name="treePath">Path to the parent node. Empty tree path is a root.</param>
    /// <returns></returns>
    IEnumerable ChildrenGet(TreePath treePath);

    /// <summary>
    /// Determines whether the specified node is a leaf node.
    /// The path param can be null if TreeViewAdv.ShowLeafImages == false.
    /// </summary>
    /// <param name="treePath">Path to check</param>
    /// <returns></returns>
    bool IsLeaf(TreePath treePath);
  }

//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
