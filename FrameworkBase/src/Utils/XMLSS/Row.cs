/*
 * One spreadsheet row: its display settings (auto-fit height, hidden, index, span, style, caption)
 * and its Cells collection. The constructor creates that collection, and it can be filled through
 * AddBlankCells or directly.
 */
#region Using Directives

using System;

#endregion

namespace FrameworkBase.Utils.XMLSS
{
	public class Row
	{
		#region Private Attributes

		private bool bAutoFitHeight;
		private bool bHidden;
		private int lIndex;
		private int lSpan;
		private Cells mCells;
		private string sCaption;
		private string sStyleID;

		#endregion Private Attributes

		#region Constructors

		public Row()
		{
			this.mCells = new Cells();
		}

		#endregion Constructors

		#region Public Methods

		public void AddBlankCells(int NumberCells)
		{
			// Counts down from NumberCells - 1 to 0, so 3 appends three new empty cells and a
			// negative count, like zero, appends none.
			int i;
			Cell cCell;
			//-- Loop from 0 to the number of cells requiring adding.
			//-- This may be zero, and no cells will be added.
			for (i = NumberCells - 1; i >= 0; i--)
			{
				//-- Add the cell
				cCell = new Cell();
				this.Cells.Add(cCell);
			}
		}

		/// <summary>
		/// Returns the zero-based position of cCell, found with the == operator on Cell, or -1 when
		/// it is not in the row.
		/// </summary>
		public int GetCellIndex(Cell cCell)
		{
			Cell rCell;

			int i = 0;

			foreach (object obj in this.Cells)
			{
				rCell = (Cell)obj;
				if (cCell == rCell)
				{
					return i;
				}

				i++;
			}

			//-- Can't find it. Our return value is -1.
			return -1;
		}

		#endregion Public Methods

		#region Properties

		public bool AutoFitHeight
		{
			get { return this.bAutoFitHeight; }
			set { this.bAutoFitHeight = value; }
		}

		public string Caption
		{
			get { return this.sCaption; }
			set { this.sCaption = value; }
		}

		public Cells Cells
		{
			get { return this.mCells; }
		}

		public bool Hidden
		{
			get { return this.bHidden; }
			set { this.bHidden = value; }
		}

		public int Index
		{
			get { return this.lIndex; }
			set { this.lIndex = value; }
		}

		public int Span
		{
			get { return this.lSpan; }
			set { this.lSpan = value; }
		}

		public string StyleID
		{
			get { return this.sStyleID; }
			set { this.sStyleID = value; }
		}

		#endregion Properties
	}
}
