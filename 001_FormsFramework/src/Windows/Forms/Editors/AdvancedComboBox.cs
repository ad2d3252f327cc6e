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
				int r1 = Items.Count - 1;
				while (r1 >= 0 && !Equals(((Item)Items[r1]).Key, value))
					r1--;
				SelectedIndex = r1;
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
				foreach (DictionaryEntry r1 in _DataSource)
				{
					object r2 = (string.IsNullOrEmpty(_DataMember) || r1.Value == null) ? r1.Value : r1.Value.GetType().GetProperty(_DataMember).GetValue(r1.Value, null);
					Items.Add(new Item(r1.Key, System.Convert.ToString(r2)));
				}
			EndUpdate();
		}

		public Size CalcBestSize()
		{
			int r1 = 0;
			foreach (object r2 in Items)
				r1 = System.Math.Max(r1, TextRenderer.MeasureText(r2.ToString(), Font).Width);
			return new Size(r1 + SystemInformation.VerticalScrollBarWidth + 8, PreferredHeight);
		}

		#endregion
	}
}
