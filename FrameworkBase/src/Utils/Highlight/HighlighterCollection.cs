/*
 * Typed list of highlighters that can be looked up by position or by a name matched without regard
 * to case.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace FrameworkBase.Utils.Highlight
{
	public class HighlighterCollection : System.Collections.CollectionBase
	{
		public int Add(HighlighterBase highlighter)
		{
			return this.List.Add(highlighter);
		}

		public void Remove(HighlighterBase highlighter)
		{
			this.List.Remove(highlighter);
		}
	
		public HighlighterBase this[string name]
		{ 
			get 
			{ 
				HighlighterBase h = null;
			
				for(int i=0;i<this.List.Count;i++)
				{
					h = (HighlighterBase)this.List[i];
					// Both sides are lowercased before comparing, and the first match wins. A null
					// argument, or a null name on an item checked, throws NullReferenceException.
					if (h.Name.ToLower()==name.ToLower())
					{
						return h;
					}
				}
			
				return null;
			}
		}

		public HighlighterBase this[int index]
		{ 
			get 
			{ return (HighlighterBase)this.List[index]; }
		}
	}
}
