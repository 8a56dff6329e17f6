// Stand-in for C1.Win.C1List (captioned multi-column list filled in AddItem mode).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    public enum DataModeEnum { Normal, AddItem }
    public enum RowSizingEnum { None, AllRows }
    public enum CellTipEnum { NoCellTips }
    public enum LineStyleEnum { None, Single }

    public class RowDivider
    {
        public Color Color { get; set; }
        public LineStyleEnum Style { get; set; }
    }

    public class C1List : UserControl
    {
        private readonly Label caption = new Label();
        private readonly ListView list = new ListView();

        public DataModeEnum DataMode { get; set; }
        public char AddItemSeparator { get; set; }
        public int AddItemCols { get; set; }
        /// <summary>
        /// AllowColMove, AllowSort, AlternatingRows, the cell-tip, size and width settings, and
        /// RowDivider are only stored in this stub and do not change the ListView it shows, whereas
        /// the real C1List applies them.
        /// </summary>
        public bool AllowColMove { get; set; }
        public RowSizingEnum AllowRowSizing { get; set; }
        public bool AllowSort { get; set; }
        public bool AlternatingRows { get; set; }
        public CellTipEnum CellTips { get; set; }
        public int CellTipsWidth { get; set; }
        public int ColumnCaptionHeight { get; set; }
        public int ColumnFooterHeight { get; set; }
        public int ColumnWidth { get; set; }
        public Color DeadAreaBackColor { get; set; }
        public int DefColWidth { get; set; }
        public bool IntegralHeight { get; set; }
        public int ItemHeight { get; set; }
        public RowDivider RowDivider { get; private set; }
        public Color RowSubDividerColor { get; set; }

        public C1List()
        {
            AddItemSeparator = ';';
            RowDivider = new RowDivider();
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            caption.Dock = DockStyle.Top;
            caption.TextAlign = ContentAlignment.MiddleCenter;
            caption.BackColor = SystemColors.ControlDark;
            caption.ForeColor = SystemColors.ControlLightLight;
            Controls.Add(list);
            Controls.Add(caption);
            CaptionHeight = 17;
        }

        public string Caption { get { return caption.Text; } set { caption.Text = value; } }
        public int CaptionHeight { get { return caption.Height; } set { caption.Height = value; } }

        public void AddItemTitles(string titles)
        {
            list.Columns.Clear();
            foreach (string t in titles.Split(AddItemSeparator)) list.Columns.Add(t, 100);
            Fit();
        }

        public void AddItem(string item)
        {
            string[] parts = item.Split(AddItemSeparator);
            int cols = AddItemCols > 0 ? AddItemCols : Math.Max(list.Columns.Count, 1);
            while (list.Columns.Count < cols) list.Columns.Add("", 100);
            ListViewItem li = new ListViewItem(parts[0]);
            for (int i = 1; i < cols; i++) li.SubItems.Add(i < parts.Length ? parts[i] : "");
            list.Items.Add(li);
            Fit();
        }

        public void ClearItems()
        {
            list.Items.Clear();
        }

        private void Fit()
        {
            foreach (ColumnHeader c in list.Columns) c.Width = -2;
        }
    }
}
