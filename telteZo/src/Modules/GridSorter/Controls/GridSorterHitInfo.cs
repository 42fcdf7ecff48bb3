/*
 * Describes what a pointer position refers to in the grid sorter: an item, its row, column and
 * index, and drag state. Two instances count as equal when all six of these fields match.
 */
using System;

namespace telteZo.Modules.GridSorter.Controls
{
    public class GridSorterHitInfo
	{
        public GridSorterItem Item { get; set; }
        public int Row { get; set; }
		public int Column { get; set; }
		/// <summary>
		/// Row 0 counts as the main row; every other row is treated as secondary.
		/// </summary>
		public bool IsMainItem => Row == 0;
		public int Index { get; set; }
        public bool Before { get; set; }
        public bool Dragging { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A non-null object of another type becomes null through the cast, so the typed
            // overload returns false for it.
            return Equals(obj as GridSorterHitInfo);
        }

        public bool Equals(GridSorterHitInfo other)
        {
            if (other == null)
            {
                return false;
            }

            // Item is compared by reference, so equal infos must point at the very same item
            // object.
            return
                other.Item == Item
                && other.Row == Row
                && other.Column == Column
                && other.Index == Index
                && other.Before == Before
                && other.Dragging == Dragging
                ;
        }
    }
}
