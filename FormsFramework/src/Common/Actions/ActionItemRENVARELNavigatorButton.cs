using System;
using FormsFramework.Windows.Forms.RENVAREL;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace FormsFramework.Common.Actions
{
	/// <summary>
	/// Action item bound to a RENVAREL navigator button.
	/// </summary>
	public class ActionItemRENVARELNavigatorButton : ActionItemBase
	{

		private	void ItemClick(object aSender, EventArgs aEventArgs)
		{
			// Every click on the navigator button runs this item's action.
			ActionPerform();
		}

		/// <summary>
		/// Dispose of resources.
		/// </summary>
		/// <param name="aDisposing">bool value indicating whether this method was called</param>
		protected override void Dispose(bool aDisposing)
		{
			// Unsubscribe only when disposing managed state. Otherwise the button keeps a
			// reference to this item, and its clicks would still reach ActionPerform.
			if (aDisposing)
				NavigatorButton.EventClick -= new System.EventHandler(ItemClick);

			base.Dispose(aDisposing);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aNavigatorButton">RENVAREL navigator button</param>
		public ActionItemRENVARELNavigatorButton(RENVARELNavigatorButton aNavigatorButton) 
			: base(aNavigatorButton)
		{
			NavigatorButton.EventClick += new EventHandler(ItemClick);
		}
	
		/// <summary>
		/// <see cref="ActionItemBase.Enabled"/>
		/// </summary>
		public override bool Enabled
		{
			// Enabled and Visible are read from and written to the button itself, so this item
			// holds no copy of either state.
			get{ return NavigatorButton.Enabled;}
			set{NavigatorButton.Enabled = value;}
		}

		/// <summary>
		/// Command button. This parameter is for special cases only. We have to cast it to if we want to use it.
		/// </summary>
		public RENVARELNavigatorButton NavigatorButton
		{
			get{return (RENVARELNavigatorButton)(Control);}
		}

		/// <summary>
		/// <see cref="ActionItemBase.Visible"/>
		/// </summary>
		public override bool Visible
		{
			get{return NavigatorButton.Visible;}
			set{NavigatorButton.Visible = value;}
		}

	}
}
