// Stand-in for C1.Win.C1FlexGrid (bound grid with a fixed header row and column, list-box selection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public enum AutoSearchEnum { None, FromTop }
    public enum SelectionModeEnum { Default, ListBox }
    public enum ShowButtonsEnum { WithFocus, Always }
    public enum DrawModeEnum { Normal, OwnerDraw }

    public class RowColEventArgs : EventArgs
    {
        public int Row, Col;
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
    }
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class OwnerDrawCellEventArgs : RowColEventArgs
    {
        public string Text;
        public OwnerDrawCellEventArgs(int row, int col, string text) : base(row, col) { Text = text; }
    }
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

    // Grid row r (r >= 1) is data row r - 1; row 0 is the header row.
    public class Row
    {
        private readonly DataGridViewRow row;
        internal Row(DataGridViewRow r) { row = r; }
        public int Index { get { return row.Index + 1; } }
        /// <summary>
        /// Visible can only be read in this stub; in the real C1FlexGrid, a row's Visible can also
        /// be set to hide or show the row.
        /// </summary>
        public bool Visible { get { return row.Visible; } }
    }

    public class RowCollection : IEnumerable
    {
        private readonly DataGridView grid;
        private readonly List<Row> rows;

        internal RowCollection(DataGridView g, List<Row> r) { grid = g; rows = r; }

        public int DefaultSize
        {
            get { return grid.RowTemplate.Height; }
            set { grid.RowTemplate.Height = value; }
        }

        public RowCollection Selected
        {
            get
            {
                List<Row> l = new List<Row>();
                foreach (DataGridViewRow r in grid.Rows)
                    if (r.Selected && !r.IsNewRow) l.Add(new Row(r));
                return new RowCollection(grid, l);
            }
        }

        public int Count { get { return rows.Count; } }
        public IEnumerator GetEnumerator() { return rows.GetEnumerator(); }
    }

    // Column 0 is the fixed row-header column and row 0 the header row, as in the callers' indices.
    public class C1FlexGridBase : DataGridView
    {
        private bool extendLastCol;

        public C1FlexGridBase()
        {
            base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AllowUserToResizeRows = false;
            BackgroundColor = System.Drawing.SystemColors.Window;
            RowHeadersWidth = 24;
        }

        public bool ExtendLastCol
        {
            get { return extendLastCol; }
            set { extendLastCol = value; Fit(); }
        }

        /// <summary>
        /// The indexer can only be read in this stub; the real C1FlexGrid also lets a cell's value
        /// be set through it.
        /// </summary>
        public new object this[int row, int col]
        {
            get
            {
                if (col == 0) return null;
                if (row == 0) return Columns[col - 1].HeaderText;
                return base.Rows[row - 1].Cells[col - 1].Value;
            }
        }

        private void Fit()
        {
            foreach (DataGridViewColumn c in Columns)
                c.AutoSizeMode = extendLastCol && c.Index == Columns.Count - 1 ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.AllCells;
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            Fit();
        }

        // A click gives the grid the keyboard (Mono leaves focus where it was).
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!ContainsFocus) Focus();
            base.OnMouseDown(e);
        }
    }

    public class C1FlexGrid : C1FlexGridBase
    {
        private readonly RowCollection rows;

        public event EventHandler SelChange;
        /// <summary>
        /// AllowFiltering, AutoResize, AutoSearch and ShowButtons are only stored in this stub and
        /// change nothing. The real C1FlexGrid acts on each of them: filter buttons on column
        /// headers, sizing to content, searching as the user types, and when cell buttons appear.
        /// </summary>
        public bool AllowFiltering { get; set; }
        public bool AutoResize { get; set; }
        public AutoSearchEnum AutoSearch { get; set; }
        public ShowButtonsEnum ShowButtons { get; set; }

        public C1FlexGrid()
        {
            rows = new RowCollection(this, new List<Row>());
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
        }

        public new RowCollection Rows { get { return rows; } }

        public new SelectionModeEnum SelectionMode
        {
            get { return MultiSelect ? SelectionModeEnum.ListBox : SelectionModeEnum.Default; }
            set { MultiSelect = value == SelectionModeEnum.ListBox; }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelChange != null) SelChange(this, e);
        }
    }
}
