// Stand-in for C1.Win.C1FlexGrid.Classic (editable bound grid with owner-drawn cell text and editor setup).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid.Classic
{
    public enum EditableSettings { flexEDNone, flexEDKbd, flexEDKbdMouse }

    public class C1FlexGridClassic : C1FlexGridBase
    {
        private string columnInfo;
        private object dataSource;
        private IList list;
        private PropertyDescriptorCollection props;
        private bool binding;

        public event RowColEventHandler SetupEditor;
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public DrawModeEnum DrawMode { get; set; }
        /// <summary>
        /// GridColorFixed, the two node pictures, OutlineCol and TreeColor are only stored in this
        /// stub and are never drawn; the real grid uses them to paint fixed-cell lines and the
        /// outline tree.
        /// </summary>
        public Color GridColorFixed { get; set; }
        public Image NodeClosedPicture { get; set; }
        public Image NodeOpenPicture { get; set; }
        public int OutlineCol { get; set; }
        public Color TreeColor { get; set; }

        public bool AllowAddNew { get { return AllowUserToAddRows; } set { AllowUserToAddRows = value; } }
        public bool AllowDelete { get { return AllowUserToDeleteRows; } set { AllowUserToDeleteRows = value; } }

        // Columns always come from the bound list; ColumnInfo, when it is a comma list of field
        // names, picks which of them show.
        public new bool AutoGenerateColumns { get; set; }

        // Rows are copied from the bound list and written back after each edit (the list's own
        // binding may be suspended); a BindingSource is followed through its List.
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                BindingSource bs = dataSource as BindingSource;
                if (bs != null) { bs.DataSourceChanged -= Rebind; bs.DataMemberChanged -= Rebind; }
                dataSource = value;
                bs = value as BindingSource;
                if (bs != null) { bs.DataSourceChanged += Rebind; bs.DataMemberChanged += Rebind; }
                Rebind(this, EventArgs.Empty);
            }
        }

        private void Rebind(object sender, EventArgs e)
        {
            BindingSource bs = dataSource as BindingSource;
            binding = true;
            base.Rows.Clear();
            Columns.Clear();
            binding = false;
            list = bs != null ? bs.List : dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            if (list == null) return;
            props = ListBindingHelper.GetListItemProperties(list);
            foreach (PropertyDescriptor pd in props)
            {
                DataGridViewColumn c = Columns[Columns.Add(pd.Name, pd.DisplayName)];
                c.DataPropertyName = pd.Name;
                c.ValueType = pd.PropertyType;
                c.ReadOnly = pd.IsReadOnly;
            }
            binding = true;
            foreach (object item in list) Fill(base.Rows[base.Rows.Add()], item);
            binding = false;
            ShowColumns();
            OnDataBindingComplete(new DataGridViewBindingCompleteEventArgs(ListChangedType.Reset));
        }

        private void Fill(DataGridViewRow row, object item)
        {
            row.Tag = item;
            foreach (PropertyDescriptor pd in props) row.Cells[pd.Name].Value = pd.GetValue(item);
        }

        private void Push(DataGridViewRow row)
        {
            if (list == null || row.IsNewRow) return;
            object item = row.Tag;
            bool added = item == null;
            if (added) item = ((IBindingList)list).AddNew();
            try
            {
                foreach (PropertyDescriptor pd in props)
                {
                    object v = row.Cells[pd.Name].Value;
                    if (v == null) v = DBNull.Value;
                    if (pd.IsReadOnly || (added ? v is DBNull : Equals(pd.GetValue(item), v))) continue;
                    pd.SetValue(item, v);
                }
                if (item is IEditableObject) ((IEditableObject)item).EndEdit();
            }
            catch (Exception)
            {
                if (added && item is IEditableObject) ((IEditableObject)item).CancelEdit();
                if (added) return;
            }
            Fill(row, item);
        }

        // A row is written back when it is left or the grid loses focus (then the edit has landed).
        protected override void OnRowLeave(DataGridViewCellEventArgs e)
        {
            base.OnRowLeave(e);
            if (!binding && e.RowIndex >= 0 && e.RowIndex < base.Rows.Count) Push(base.Rows[e.RowIndex]);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            EndEdit();
            if (CurrentRow != null) Push(CurrentRow);
            base.OnValidating(e);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete || !AllowUserToDeleteRows || IsCurrentCellInEditMode || list == null)
                return base.ProcessDataGridViewKey(e);
            binding = true;
            foreach (DataGridViewRow row in SelectedRows)
                if (!row.IsNewRow)
                {
                    if (row.Tag != null) list.Remove(row.Tag);
                    base.Rows.Remove(row);
                }
            binding = false;
            return true;
        }

        public string ColumnInfo
        {
            get { return columnInfo; }
            set { columnInfo = value; ShowColumns(); }
        }

        // Counts include the fixed column and the header row (Rows also the new-row line); the
        // shape follows the bound data, so the set values matter only before binding.
        public int Cols { get { return ColumnCount + 1; } set { } }
        /// <summary>
        /// Setting Cols or Rows changes nothing in this stub; in the real grid, setting either one
        /// adds or removes columns or rows.
        /// </summary>
        public new int Rows { get { return base.Rows.Count + 1; } set { } }

        /// <summary>
        /// In this stub, any setting other than flexEDNone makes the grid editable and reads back
        /// as flexEDKbdMouse. The real grid keeps flexEDKbd as its own setting, in which only the
        /// keyboard starts an edit.
        /// </summary>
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

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            e.Control.Text = Convert.ToString(CurrentCell.Value);
            if (SetupEditor != null) SetupEditor(this, new RowColEventArgs(CurrentCell.RowIndex + 1, CurrentCell.ColumnIndex + 1));
        }

        /// <summary>
        /// An OwnerDrawCell handler here can only replace the cell's text through e.Text. In the
        /// real grid, the event also hands over the graphics and cell bounds, so a handler can
        /// paint the cell itself.
        /// </summary>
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
