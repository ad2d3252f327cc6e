using System;
using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
    /// <summary>
    /// Contains information about node to drop.
    /// </summary>
	public class DropNodeValidatingEventArgs : EventArgs
	{
        /// <summary>
        /// This is the drop location the event was created with, and it has no setter.
        /// </summary>
        private Point _point;
		private TreeNodeAdv _node;

		/// <summary>
		/// Creates new instance of the <see cref="DropNodeValidatingEventArgs"/> class.
		/// </summary>
        /// <param name="point">Location of drop.</param>
        /// <param name="node">Node to drop.</param>
        public DropNodeValidatingEventArgs(Point point, TreeNodeAdv node)
		{
            _point = point;
            _node = node;
		}

        /// <summary>
        /// Gets location of node to drop.
        /// </summary>
        public Point Point
        {
            get { return _point; }
        }

        /// <summary>
        /// Gets or sets node to drop.
        /// </summary>
		public TreeNodeAdv Node
		{
			get { return _node; }
			// Node is settable so a handler can substitute the node to drop. Point stays fixed
			// from construction.
			set { _node = value; }
		}

	}
}
