namespace FormsFramework.Windows.Forms.TreeViewAdv.Threading
{
  /// <summary>
  /// WorkItemStatus
  /// </summary>
  public enum WorkItemStatus
  {
    /// <summary>
    /// Completed
    /// </summary>
    Completed,

    /// <summary>
    /// Queued
    /// </summary>
    Queued,

    /// <summary>
    /// Executing
    /// </summary>
    Executing,

    /// <summary>
    /// Aborted
    /// </summary>
    Aborted
  }
}
