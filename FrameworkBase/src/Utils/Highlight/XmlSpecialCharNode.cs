/*
 * A NodeBase subclass that adds only a parameterless constructor.
 */
namespace FrameworkBase.Utils.Highlight
{
	public class XmlSpecialCharNode : NodeBase
	{
		#region Constructors

		public XmlSpecialCharNode() { }

		#endregion Constructors
	}
}
