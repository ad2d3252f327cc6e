/*
 * Handles mouse input while Ctrl is held. In multi-select modes a click toggles the clicked node
 * and makes it the selection anchor, and a click on empty space changes nothing. Single-select
 * mode falls back to normal input.
 */
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	/// <include file='Doc/TreeViewAdv.xml' path='//Class[@name="InputWithControl"]/docs/*' />
	internal class InputWithControl: NormalInputState
	{
		public InputWithControl(TreeViewAdv tree): base(tree)
		{
		}

		protected override void DoMouseOperation(TreeNodeAdvMouseEventArgs args)
		{
			if (Tree.SelectionMode == TreeSelectionMode.Single)
				base.DoMouseOperation(args);
			else
			{
				if (CanSelect(args.Node))
				{
					// Toggling leaves other selected nodes as they are, and it is done only when
					// CanSelect allows the node.
					args.Node.IsSelected = !args.Node.IsSelected;
					Tree.SelectionStart = args.Node;
				}
			}
		}

		/// <summary>
		/// Left empty so an empty-space click keeps the current selection.
		/// </summary>
		protected override void MouseDownAtEmptySpace(TreeNodeAdvMouseEventArgs args)
		{
		}
	}
}
