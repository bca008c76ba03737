// Stand-in for Syncfusion.SfDataGrid (not served here): the grid's row-height query args, which the app's handlers take.
using System;

namespace Syncfusion.SfDataGrid.XForms
{
    public class QueryRowHeightEventArgs : EventArgs
    {
        public int RowIndex { get; set; }

        public double Height { get; set; }

        public bool Handled { get; set; }
    }
}
