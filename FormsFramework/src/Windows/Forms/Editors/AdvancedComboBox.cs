using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Drop-down list of the entries of a dictionary: it shows the DataMember of each value and its EditValue is the key.
	/// </summary>
	public class AdvancedComboBox : ComboBox
	{
		#region Nested types

		/// <summary>
		/// The ComboBox shows ToString, so each entry displays its text and carries its dictionary
		/// key.
		/// </summary>
		private sealed class Item
		{
			private readonly object _Key;
			private readonly string _Text;

			public Item(object aKey, string aText)
			{
				_Key = aKey;
				_Text = aText;
			}

			public object Key
			{
				get { return _Key; }
			}

			public override string ToString()
			{
				return _Text;
			}
		}

		#endregion

		#region Fields

		private IDictionary _DataSource;
		private string _DataMember;

		#endregion

		#region Constructor

		public AdvancedComboBox()
		{
			// DropDownList allows only list entries, so the shown text always belongs to an entry
			// with a key.
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The binding settings (DataSource, DataMember, DataBind), as on the DevExpress editors.
		/// </summary>
		public AdvancedComboBox Properties
		{
			get { return this; }
		}

		public new IDictionary DataSource
		{
			get { return _DataSource; }
			set { _DataSource = value; }
		}

		/// <summary>
		/// Property of the values that is shown; the value itself when empty.
		/// </summary>
		public string DataMember
		{
			get { return _DataMember; }
			set { _DataMember = value; }
		}

		/// <summary>
		/// Key of the selected entry; null when none is selected.
		/// </summary>
		public object EditValue
		{
			get { return (SelectedItem != null) ? ((Item)SelectedItem).Key : null; }
			set
			{
				// Searches from last to first. If no key equals value, including null, the index
				// ends at -1 and the selection is cleared.
				int rIndex = Items.Count - 1;
				while (rIndex >= 0 && !Equals(((Item)Items[rIndex]).Key, value))
					rIndex--;
				SelectedIndex = rIndex;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Fills the list from DataSource.
		/// </summary>
		public void DataBind()
		{
			BeginUpdate();
			Items.Clear();
			if (_DataSource != null)
				foreach (DictionaryEntry rEntry in _DataSource)
				{
					// DataMember must name a public property of each non-null value's runtime
					// type. Null values and null property results are shown as empty text.
					object rShown = (string.IsNullOrEmpty(_DataMember) || rEntry.Value == null) ? rEntry.Value : rEntry.Value.GetType().GetProperty(_DataMember).GetValue(rEntry.Value, null);
					Items.Add(new Item(rEntry.Key, System.Convert.ToString(rShown)));
				}
			EndUpdate();
		}

		public Size CalcBestSize()
		{
			int rWidth = 0;
			foreach (object rItem in Items)
				rWidth = System.Math.Max(rWidth, TextRenderer.MeasureText(rItem.ToString(), Font).Width);
			// The widest text plus the scroll bar width plus 8 pixels. Example: 120 + 17 + 8 =
			// 145.
			return new Size(rWidth + SystemInformation.VerticalScrollBarWidth + 8, PreferredHeight);
		}

		#endregion
	}
}
