/*
 * Row geometry contract for the tree: preferred row height, page row counts, row bounds,
 * point-to-row lookup and cache clearing.
 */
using System.Drawing;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  internal interface IRowLayout
  {
    int PreferredRowHeight { get; set; }

    int PageRowCount { get; }

    int CurrentPageSize { get; }

    Rectangle GetRowBounds(int rowNo);

    int GetRowAt(Point point);

    int GetFirstRow(int lastPageRow);

    void ClearCache();
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
