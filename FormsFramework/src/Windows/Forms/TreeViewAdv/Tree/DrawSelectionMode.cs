namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
  /// <summary>
  /// Defines how rows will be highlited on FullRowSelect.
  /// </summary>
  public enum DrawSelectionMode
  {
    /// <summary>
    /// Do not highlite selected rows.
    /// </summary>
    None,
    /// <summary>
    /// Highlite selected rows as if active always.
    /// </summary>
    Active,
    /// <summary>
    /// Highlite selected rows as if inactive always.
    /// </summary>
    Inactive,
    /// <summary>
    /// Use operating system setting for row highliting.
    /// </summary>
    FullRowSelect
  }
//namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
}
