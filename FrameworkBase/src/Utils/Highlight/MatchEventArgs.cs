/*
 * Declares the callback signature for handlers that receive MatchEventArgs.
 */
namespace FrameworkBase.Utils.Highlight
{

	public delegate void MatchEventHandler(object sender, MatchEventArgs e);
}
