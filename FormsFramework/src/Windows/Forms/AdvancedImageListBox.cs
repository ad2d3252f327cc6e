/*
 * Extends an image list box so the selected item is painted in system highlight colours and its
 * index is tracked as a hot-track index. Turning HotTrackItems on hooks the draw and
 * selection-changed handlers, and turning it off unhooks them. Both handlers feed the private
 * HotTrackIndex setter, which raises EventHotTrackIndexChanged only when the index really changes.
 */
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Image list box highlighting the selected item while hot tracking.
	/// </summary>
	public class AdvancedImageListBox : ImageListBoxControl
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AdvancedImageListBox()
			: base()
		{
		}

		/// <summary>
		/// Starts at -1, so the first selection seen always counts as a change.
		/// </summary>
		private int _hotTrackIndex = -1;
		/// <summary>
		/// Hot tracking of items
		/// </summary>
		public override bool HotTrackItems
		{
			get
			{
				return base.HotTrackItems;
			}
			set
			{
				base.HotTrackItems = value;

				// The handlers are attached only while hot tracking is on. When it is off, items
				// are drawn by the base control alone.
				if (value)
				{
					base.DrawItem += new ListBoxDrawItemEventHandler(AdvancedImageListBox_DrawItem);
					base.SelectedIndexChanged += new EventHandler(AdvancedImageListBox_SelectedIndexChanged);
				}
				else
				{
					base.DrawItem -= new ListBoxDrawItemEventHandler(AdvancedImageListBox_DrawItem);
					base.SelectedIndexChanged -= new EventHandler(AdvancedImageListBox_SelectedIndexChanged);
				}
			}
		}

		void AdvancedImageListBox_SelectedIndexChanged(object aSender, EventArgs aEventArgs)
		{
			// Keeps the tracked index in step with keyboard or code changes to the selection, not
			// only with redraws.
			HotTrackIndex = base.SelectedIndex;
		}

		void AdvancedImageListBox_DrawItem(object aSender, ListBoxDrawItemEventArgs aEventArgs)
		{
			// The index is taken from a draw pass only when the item is drawn as selected and is
			// also the current SelectedIndex.
			if ((aEventArgs.State & DrawItemState.Selected) == DrawItemState.Selected)
				if (aEventArgs.Index == base.SelectedIndex)
					HotTrackIndex = aEventArgs.Index;

			if (base.SelectedIndex == aEventArgs.Index)
			{
				// The selected item gets the system highlight colours. Every other item is reset
				// to the control's own Appearance, so highlight colours left from an earlier draw
				// do not carry over.
				aEventArgs.Appearance.BackColor = SystemColors.Highlight;
				aEventArgs.Appearance.ForeColor = SystemColors.HighlightText;
			}
			else
		        aEventArgs.Appearance.Assign(Appearance);

			aEventArgs.Appearance.DrawBackground(aEventArgs.Cache, aEventArgs.Bounds);
		}
	
		private void EventHotTrackIndexChangedRaise()
		{
			if (Events[_EventHotTrackIndexChanged] != null)
				((EventHandler)Events[_EventHotTrackIndexChanged])(this, EventArgs.Empty);
		}
	
		private static readonly object _EventHotTrackIndexChanged = null;
		/// <summary>
		/// Hot tracked item index changed
		/// </summary>
		public event System.EventHandler EventHotTrackIndexChanged
		{
			add 
			{ 
				Events.AddHandler(_EventHotTrackIndexChanged, value); 
			}
			remove 
			{ 
				Events.RemoveHandler(_EventHotTrackIndexChanged, value); 
			}
		}

		private int HotTrackIndex
		{
			set
			{
				// Skips the event when the value is unchanged, since draw passes set it again and
				// again for the same item.
				if (_hotTrackIndex != value)
				{
					_hotTrackIndex = value;

					EventHotTrackIndexChangedRaise();
				}
			}
		}
	}
}
