/*
 * Declares the handler signature used by INode's OccurrenceAdded and OccurrenceRemoved events.
 */
namespace FrameworkBase.Utils.Highlight
{

	public delegate void OccurrenceEventHandler(object sender, OccurrenceEventArgs e);
}
