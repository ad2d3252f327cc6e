/*
 * Typed list of scanners that can be looked up by position or by an exact, case-sensitive ID.
 */
using System.Collections;
using System.Windows.Forms;

namespace FrameworkBase.Utils.Highlight
{
	public class ScannerCollection : System.Collections.CollectionBase
	{
		public int Add(IScanner scanner)
		{
			return this.List.Add(scanner);
		}
		
		public void Remove(IScanner scanner)
		{
			this.List.Remove(scanner);
		}
		
		public IScanner this[string id]
		{
			get 
			{ 
				for (int i=0;i<this.Count;i++)
				{
					// Linear scan that returns the first scanner whose ID matches, or null if none
					// does.
					if (this[i].ID == id)
					{
						return this[i];
					}
				}

				return null;
			}
		}

		public IScanner this[int index]
		{
			get { return (IScanner)this.List[index]; }
		}
	}
}
