// Stand-in for C1.Win.C1FlexGrid.Classic (editable bound grid with owner-drawn cell text and editor setup).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Classic
{
    public enum EditableSettings { flexEDNone, flexEDKbd, flexEDKbdMouse }

    public class C1FlexGridClassic : C1FlexGridBase
    {
        private string columnInfo;

        public event RowColEventHandler SetupEditor;
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public DrawModeEnum DrawMode { get; set; }
        public Color GridColorFixed { get; set; }
        public Image NodeClosedPicture { get; set; }
        public Image NodeOpenPicture { get; set; }
        public int OutlineCol { get; set; }
        public Color TreeColor { get; set; }

        public bool AllowAddNew { get { return AllowUserToAddRows; } set { AllowUserToAddRows = value; } }
        public bool AllowDelete { get { return AllowUserToDeleteRows; } set { AllowUserToDeleteRows = value; } }

        // Columns always come from the bound source; ColumnInfo, when it is a comma list of
        // field names, picks which of them show.
        public new bool AutoGenerateColumns { get; set; }

        public string ColumnInfo
        {
            get { return columnInfo; }
            set { columnInfo = value; ShowColumns(); }
        }

        // Counts include the fixed column and the header row (Rows also the new-row line); the
        // shape follows the bound data, so the set values matter only before binding.
        public int Cols { get { return ColumnCount + 1; } set { } }
        public new int Rows { get { return base.Rows.Count + 1; } set { } }

        public EditableSettings Editable
        {
            get { return ReadOnly ? EditableSettings.flexEDNone : EditableSettings.flexEDKbdMouse; }
            set { ReadOnly = value == EditableSettings.flexEDNone; }
        }

        public Control Editor { get { return EditingControl; } }

        private void ShowColumns()
        {
            if (string.IsNullOrEmpty(columnInfo)) return;
            string list = "," + columnInfo.Replace(" ", "") + ",";
            bool any = false;
            foreach (DataGridViewColumn c in Columns) any |= list.Contains("," + c.DataPropertyName + ",");
            if (any)
                foreach (DataGridViewColumn c in Columns) c.Visible = list.Contains("," + c.DataPropertyName + ",");
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            ShowColumns();
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            if (SetupEditor != null) SetupEditor(this, new RowColEventArgs(CurrentCell.RowIndex + 1, CurrentCell.ColumnIndex + 1));
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (DrawMode != DrawModeEnum.OwnerDraw || OwnerDrawCell == null || e.RowIndex < 0) return;
            OwnerDrawCellEventArgs a = new OwnerDrawCellEventArgs(e.RowIndex + 1, e.ColumnIndex + 1, Convert.ToString(e.Value));
            OwnerDrawCell(this, a);
            e.Value = a.Text;
            e.FormattingApplied = true;
        }
    }
}
