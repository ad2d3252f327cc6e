/*
 * Mirrors a tree of TreeAdv nodes so that absolute visible row numbers can be mapped to nodes.
 * Each item keeps Row, its index among its siblings, and Count, the number of visible rows below
 * it. Add, RemoveChild, ClearChildren and the Expanded setter push count changes up through every
 * ancestor. CalculatedRowCount turns an item's position into an absolute row, with the root at −1.
 * The indexer walks down from an item to the item at a given row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  public class TreeRowMapItem
  {
    private TreeNodeAdv _Node;
    int _Count;
    bool _Expanded;
    /// <summary>
    /// Stays true until a non-leaf node is added. While true, CalculatedRowCount skips summing the
    /// counts of earlier siblings.
    /// </summary>
    private bool _IsLeafLevelParent = true;
    List<TreeRowMapItem> _Children;

    #region Public Methods

    public int CalculatedRowCount
    {
      get
      {
        if (Parent == null)
          return -1;
        // For example, under the root (−1), the first child is row 0, and the second child, with 2
        // visible rows below the first, is −1 + 1 + 1 + 2 = 3.
        int tRowCount = Parent.CalculatedRowCount + 1 + Row;
        if (!Parent._IsLeafLevelParent)
        {
          for (int i = 0; i < Parent.Children.IndexOf(this); i++)
            tRowCount += Parent.Children[i].Count;
        }
        return tRowCount;
      }
    }

    public int Row
    {
      get; set;
    }

    public TreeNodeAdv Node
    {
      get
      {
        return _Node;
      }
      set
      {
        _Node = value;
        this.Expanded = _Node.IsExpanded;
        // The node's expand and collapse events keep Expanded in step, which also updates ancestor
        // counts.
        _Node.Expanding += delegate { Expanded = true; };
        _Node.Collapsing += delegate { Expanded = false; };
      }
    }

    public int Count
    {
      get
      {
        return _Count;
      }
      set
      {
        lock (this)
        {
          _Count = value;
        }
      }
    }

    public bool Expanded
    {
      get
      {
        // An item counts as expanded only when it and every ancestor are expanded.
        return (_Expanded && (Parent == null || Parent.Expanded));
      }
      set
      {
        lock (this)
        {
          _Expanded = value;
          if (Count > 0)
          {
            TreeRowMapItem item = Parent;
            do
            {
              // For example, collapsing an item with Count 3 subtracts 3 from its parent and from
              // each ancestor above it.
              item.Count += value ? Count : (-Count);
              item = item.Parent;
            } while (item != null);
          }
        }
      }
    }

    public IEnumerable<TreeNodeAdv> ChildrenGet()
    {
      foreach (var tChildItem in Children)
      {
        yield return tChildItem.Node;

        // Lists all descendants depth-first, parents before children, whether or not they are
        // expanded.
        foreach (var tChild in tChildItem.ChildrenGet())
          yield return tChild;
      }
    }

    public TreeRowMapItem this[int aIndex]
    {
      get
      {
        var tCalculatedRowCount = CalculatedRowCount;
        if (tCalculatedRowCount == aIndex)
          return this;
        for (int i = 0; i < Children.Count; i++)
        {
          var tTreeRowMapItem = Children[i];
          tCalculatedRowCount += tTreeRowMapItem.Count;
          // The sum reaches the last row of child i's subtree. For example, from row 0 with a
          // first child of Count 2, that child covers rows 1–3, so requests for rows 1–3 go into
          // it.
          if (tCalculatedRowCount + i + 1 >= aIndex)
            return tTreeRowMapItem[aIndex];
        }
        return null;

      }
    }


    #endregion

    #region Private Methods

    public TreeRowMapItem Parent { get; set; }

    public List<TreeRowMapItem> Children
    {
      get
      {
        if (this._Children == null)
          this._Children = new List<TreeRowMapItem>();
        return this._Children;
      }
    }
    public int Add(TreeNodeAdv aNode)
    {
      var tTreeRowMapItem = new TreeRowMapItem()
      {
        Node = aNode,
        Parent = this,
        Row = Children.Count,
        _Count = 0,
      };
      aNode.TreeRowMapItem = tTreeRowMapItem;
      Children.Add(tTreeRowMapItem);

      // A new child adds a visible row to this item and every ancestor only when this item is
      // itself visible-expanded.
      if (Expanded)
        IncrementCount(this);
      _IsLeafLevelParent &= aNode.IsLeaf;
      return tTreeRowMapItem.Row;
    }

    public void RemoveChild(int aChild)
    {
      lock (this)
      {
        TreeRowMapItem removed = Children[aChild];
        Children.RemoveAt(aChild);
        // Later siblings move up one position, so Row stays equal to the list index.
        for (int i = aChild; i <= Children.Count - 1; i++)
          Children[i].Row--;
        if (!Expanded)
          return;
        // the row of the child and, when it is expanded, the rows of its descendants
        int rows = removed.Expanded ? removed.Count + 1 : 1;
        TreeRowMapItem current = this;
        do
        {
          current.Count -= rows;
          current = current.Parent;
        } while (current != null);
      }
    }

    public void Remove()
    {
      Parent.RemoveChild(Row);
    }

    public void ClearChildren()
    {
      Children.Clear();

      lock (this)
      {
        if (_Count > 0)
        {
          TreeRowMapItem parent = Parent;
          do
          {
            // Only ancestors are reduced here. The fields are changed directly, bypassing the
            // per-item lock in the Count setter.
            parent._Count -= _Count;
            parent = parent.Parent;
          } while (parent != null);
        }
        _Count = 0;
      }
    }

    /// <summary>
    /// Adds one row to the given item and to each of its ancestors up to the root.
    /// </summary>
    private static void IncrementCount(TreeRowMapItem aItem)
    {
      do
      {
        aItem.Count += 1;
        aItem = aItem.Parent;
      } while (aItem != null);
    }


    #endregion

  }
}
