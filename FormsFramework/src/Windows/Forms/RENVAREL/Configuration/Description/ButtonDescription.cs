using System.Diagnostics.CodeAnalysis;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration.Description
{
	/// <summary>
	/// Button settings
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class ButtonDescription : DescriptionBase
	{

		#region Definitions

		private ActionDescription _Action;
		private string _actionCommand;
		private int _Height = 0;
		private ActionButtonKind _Kind;
		private int _Width = 0;

		#endregion

		#region	Constructor and loading

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aXmlNode">xml node with configuration</param>
		public ButtonDescription(XmlNode aXmlNode): base(aXmlNode){}

		/// <summary>
		/// Mehod reads configuration from xml node <paramref name="aXmlNode"/>
		/// </summary>
		/// <param name="aXmlNode">xml node with configuration</param>
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);
			// Missing attributes fall back to an empty command, zero height and width, and the
			// Default kind.
			_actionCommand = XmlUtils.AttributeStringGet(aXmlNode, "ActionCommand", string.Empty);
			_Height = XmlUtils.AttributeIntGet(aXmlNode, "Height", 0);
			_Kind = (ActionButtonKind)(XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(ActionButtonKind), ActionButtonKind.Default));
			_Width = XmlUtils.AttributeIntGet(aXmlNode, "Width", 0);
		}
		/// <summary>
		/// Inicializes some properties from collection <paramref name="aActions"/> with description
		/// </summary>
		/// <param name="aActions"></param>
		public override void ActionAssign(NameValueCollectionEx aActions)
		{
			base.ActionAssign(aActions);
			// This must run after Load, because the lookup key is the loaded ActionCommand
			// attribute.
			_Action = (ActionDescription)aActions[_actionCommand];
			// A caption set on the button wins, and only an empty one is copied from the action.
			// An empty caption therefore requires the command to resolve to an action.
			if (CaptionResourceID.Length == 0)
				CaptionResourceIDSet(_Action.CaptionResourceID);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Action
		/// </summary>
		public ActionDescription Action
		{
			get{return _Action;}
		}


		/// <summary>
		/// Kind is internal, so code outside this assembly cannot read how the button was
		/// configured.
		/// </summary>
		internal ActionButtonKind Kind
		{
			get{return _Kind;}
		}


		/// <summary>
		/// Default height
		/// </summary>
		public int Height
		{
			get{return _Height;}
		}


		/// <summary>
		/// Default width
		/// </summary>
		public int Width
		{
			get{return _Width;}
		}

		#endregion

	}

}
