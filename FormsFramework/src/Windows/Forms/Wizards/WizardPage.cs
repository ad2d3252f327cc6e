using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.Wizards {
	/// <summary>
	/// Base class for a wizard page: it carries the wizard state, its title and description.
	/// </summary>
	public class WizardPage : AdvancedUserControl {
		#region Fields

		/// <summary>
		/// WizardForm.PageAdd sets this; it is null until then.
		/// </summary>
		private WizardStateBO _State;

		#endregion

		#region Properties

		/// <summary>
		///		The state of the wizard that shows this page.
		/// </summary>
		public WizardStateBO State {
			get { return _State; }
			internal set { _State = value; }
		}

		/// <summary>
		///		Key of this page's errors in WizardStateBO.Errors.
		/// </summary>
		public virtual string StateID {
			// By default the key is the class name, so two pages of the same class share one error
			// key.
			get { return GetType().Name; }
		}

		public virtual string Title {
			get { return string.Empty; }
		}

		public virtual string Description {
			get { return string.Empty; }
		}
		#endregion

		#region Methods

		/// <summary>
		///		Shows the values of the state in the page's controls.
		/// </summary>
		public virtual void StateLoad() {
		}

		/// <summary>
		///		Stores the page's input in the state.
		/// </summary>
		public virtual void StateStore() {
		}

		/// <summary>
		///		Stores the page's input in the state and validates the state; shows this page's error and returns false when it has one.
		/// </summary>
		public bool StateValidate() {
			// The input is stored first, so validation sees the current values.
			StateStore();
			// Errors from an earlier validation are cleared, so only current errors count.
			_State.Errors.Clear();
			_State.Validate();

			object error;
			// Only an error under this page's key stops it; errors under other pages' keys are
			// ignored here.
			if (!_State.Errors.Find(StateID, out error))
				return true;
			AdvancedMessageBox.Show(this, error.ToString(), Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}
		#endregion
	}
}
