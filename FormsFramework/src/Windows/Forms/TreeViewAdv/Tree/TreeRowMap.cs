/*
 * Keeps tree rows under a single root TreeRowMapItem. Count, Add and the indexer lock on the
 * instance and work through that root. Enumeration yields whatever the root's ChildrenGet returns.
 */
using System.Collections.Generic;
using System.Collections;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
    public class TreeRowMap : IEnumerable<TreeNodeAdv>
    {
        #region Instances variables

        /// <summary>
        /// The root starts expanded, and Clear gives its fresh root the same state.
        /// </summary>
        private TreeRowMapItem _Root = new TreeRowMapItem { Expanded = true };
        #endregion Instances variables

        #region Instances properties

        public int Count
        {
            get
            {
                lock (this)
                    return _Root.Count;
            }
        }
        #endregion Instances properties

        #region Instances methods

        public void Clear()
        {
            _Root = new TreeRowMapItem();
            _Root.Expanded = true;
        }

        public void Add(TreeNodeAdv aNode)
        {
            // A node whose parent has no map item is added directly under the root.
            lock (this)
                (aNode.Parent.TreeRowMapItem ?? _Root).Add(aNode);
        }

        public TreeNodeAdv this[int aIndex]
        {
            get
            {
                lock (this)
                {
                    TreeRowMapItem vItem = _Root[aIndex];
                    // When the root finds no item for the index, the indexer returns null instead
                    // of a node.
                    return vItem == null ? null : vItem.Node;
                }
            }
        }
        #endregion Instances methods

        #region IEnumerable interface impliment

        IEnumerator<TreeNodeAdv> IEnumerable<TreeNodeAdv>.GetEnumerator()
        {
            return _Root.ChildrenGet().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the generic one.
            return ((IEnumerable<TreeNodeAdv>)this).GetEnumerator();
        }
        #endregion IEnumerable interface impliment
    }
}
