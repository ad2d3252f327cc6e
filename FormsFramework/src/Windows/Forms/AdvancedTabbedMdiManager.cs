/*
 * Tabbed MDI manager that exposes the area an MDI child page occupies: the view's page client
 * bounds when available, otherwise the manager's whole Bounds.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraTabbedMdi;

namespace FormsFramework.Windows.Forms
{
    public class AdvancedTabbedMdiManager:XtraTabbedMdiManager
    {
        public const int TAB_HEIGHT = 24;

        public AdvancedTabbedMdiManager(IContainer container)
            : base(container)
        {}

        public AdvancedTabbedMdiManager()
            : base()
        {}

        
        /// <summary>
        /// Bounds of visible mdi-child window.
        /// </summary>
        public Rectangle ClientBounds
        {
            get
            {
                // An empty PageClientBounds also falls back to Bounds, not only a missing view
                // info.
                return ViewInfo != null && ViewInfo.PageClientBounds != Rectangle.Empty ?
                        ViewInfo.PageClientBounds : Bounds;
            }
        }
    }
}
