/*
 * Bundles what an in-place editor works with: the node being edited, the editor control, the
 * owning node control, its bounds and the drawing context. Because it is a struct, assigning it
 * copies every field, so setting a property on a copy leaves the original unchanged.
 */
using System.Windows.Forms;
using System.Drawing;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  public struct EditorContext
  {
    private TreeNodeAdv _currentNode;
    private Control _editor;
    private NodeControl _owner;
    private Rectangle _bounds;
    private DrawContext _drawContext;

    public TreeNodeAdv CurrentNode
    {
      get { return _currentNode; }
      set { _currentNode = value; }
    }
    public Control Editor
    {
      get { return _editor; }
      set { _editor = value; }
    }
    public NodeControl Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }
    public Rectangle Bounds
    {
      get { return _bounds; }
      set { _bounds = value; }
    }
    public DrawContext DrawContext
    {
      get { return _drawContext; }
      set { _drawContext = value; }
    }
  }
}
