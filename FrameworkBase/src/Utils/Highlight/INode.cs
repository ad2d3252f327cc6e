using System.Drawing;
namespace FrameworkBase.Utils.Highlight
{
	/// <summary>
	/// Interface representing a node in the hit tree.
	/// </summary>
	public interface INode
	{
		/// <summary>
		/// Both events use OccurrenceEventHandler, so handlers receive an OccurrenceEventArgs.
		/// </summary>
		event OccurrenceEventHandler OccurrenceAdded;
		event OccurrenceEventHandler OccurrenceRemoved;

		Color BackColor {get;set;}
		Font Font { get; set; }
		Color ForeColor {get;set;}
		string NavigateUrl {get;set;}
		OccurrenceCollection Occurrences { get; }

	}
}
