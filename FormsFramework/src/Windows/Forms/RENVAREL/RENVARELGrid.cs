/*
 * Wraps a grid control so it takes a business collection as its data source and binds it only when
 * DataBind is called. It also lets callers turn off the grid's validation.
 */
using DevExpress.XtraGrid;
using FrameworkBase.Business;
using System.ComponentModel;
using FrameworkBase.Exceptions;
using System.Reflection;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL
{
	/// <summary>
    /// Grid bound to a business collection.
	/// </summary>
	internal sealed class RENVARELGrid : GridControl
	{
		private IBusinessCollection _DataSource;
		private bool _ValidationSuppress;

		/// <summary>
		/// While ValidationSuppress is true, the base validation logic is skipped altogether for
		/// this control.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (ValidationSuppress)
				return;

			base.OnValidating(e);
		}

		/// <summary>
		/// Sets DataSource into control.
		/// </summary>
		public void DataBind()
		{

            // DataBind must follow setting DataSource. Without it, a framework exception naming
            // this method is thrown.
            if (DataSource == null)
                throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "DataSource is not assigned", ExceptionKind.Error);

			// The collection is handed to the grid's own DataSource inside BeginInit/EndInit, so
			// the grid takes the change as one batch.
			BeginInit();

			base.DataSource = DataSource;

			EndInit();
		}

		[DefaultValue(null),
		Browsable(false)]
		public IBusinessCollection DataSource
		{
			get{return _DataSource;}
			set
			{
				// Only stores the collection. The grid shows nothing new until DataBind runs.
				_DataSource = value;
			}
		}

		/// <summary>
		/// Editor validation
		/// </summary>
		public bool ValidationSuppress
		{
			get { return _ValidationSuppress; }
			set
			{
				_ValidationSuppress = value;
			}
		}
	}
}
