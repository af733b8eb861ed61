using System.Collections;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    class CListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int columnToSort;

        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder sortOrder;

        /// <summary>
        /// Case insensitive comparer object
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            // Any int is accepted. Compare indexes SubItems with it, so it must be a valid
            // sub-item index for every item being sorted.
            set
            {
                columnToSort = value;
            }
            get
            {
                return columnToSort;
            }
        }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder ColumnSortOrder
        {
            // With SortOrder.None, Compare reports every pair as equal.
            set
            {
                sortOrder = value;
            }
            get
            {
                return sortOrder;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ListViewColumnSorter class.
        /// </summary>
        public CListViewColumnSorter()
        {
            // Initialize the column to '0'.
            columnToSort = 0;

            // Initialize the sort order to 'none'.
            sortOrder = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object.
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// This method is inherited from the IComparer interface. It compares the two objects passed using a case insensitive comparison.
        /// </summary>
        /// <param name="x">First object to be compared.</param>
        /// <param name="y">Second object to be compared.</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'.</returns>
        public int Compare(object x, object y)
        {
            // Compare the two items.
            int compareResult = ObjectCompare.Compare(((ListViewItem)x).SubItems[columnToSort].Text, ((ListViewItem)y).SubItems[columnToSort].Text);

            // Calculate correct return value based on object comparison.
            if (ColumnSortOrder == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (ColumnSortOrder == SortOrder.Descending)
            {
                // Negating the ascending result reverses the order without a second comparer.
                return (-compareResult);
            }
            else
            {
                // No sort order is set, so all items compare equal.
                return 0;
            }
        }
    }
}
