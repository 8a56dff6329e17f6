// Stands in for the ComponentOne ribbon controls (C1.Win.C1Ribbon): ribbon form, ribbon strip, tabs, groups, application menu, status bar.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1RibbonForm : Form
    {
        public Color BackgroundColor { get { return BackColor; } set { BackColor = value; } }
        public VisualStyle VisualStyleHolder { get; set; }
    }

    /// <summary>
    /// Holds only a name in this stub, and the ribbon draws no quick access toolbar, unlike
    /// ComponentOne, whose ribbon shows one.
    /// </summary>
    public class RibbonQat : Component
    {
        public string Name { get; set; }
    }

    public class RibbonConfigToolBar : Component
    {
        public string Name { get; set; }
    }

    public class RibbonApplicationMenu : Component
    {
        private readonly RibbonItemCollection left = new RibbonItemCollection();
        private readonly RibbonItemCollection right = new RibbonItemCollection();
        private readonly RibbonItemCollection bottom = new RibbonItemCollection();
        public string Name { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Only stored in this stub: Fill always builds a plain drop-down list, whereas
        /// ComponentOne uses this flag to switch the application menu to its Windows 7 look.
        /// </summary>
        public bool Win7Look { get; set; }
        public RibbonItemCollection LeftPaneItems { get { return left; } }
        public RibbonItemCollection RightPaneItems { get { return right; } }
        public RibbonItemCollection BottomPaneItems { get { return bottom; } }

        internal void Fill(ToolStripItemCollection menu)
        {
            menu.Clear();
            foreach (RibbonItemCollection pane in new RibbonItemCollection[] { left, right, bottom })
            {
                if (pane.Count > 0 && menu.Count > 0) menu.Add(new ToolStripSeparator());
                foreach (RibbonItem i in pane) menu.Add(i.MenuView);
            }
        }
    }

    public class RibbonContextualTabGroup : Component
    {
        private readonly RibbonList<RibbonTab> tabs = new RibbonList<RibbonTab>();
        private ContextualTabColor color = ContextualTabColor.Orange;
        private bool visible = true;
        private string text;
        internal C1Ribbon ribbon;

        public RibbonContextualTabGroup() { tabs.added = delegate(RibbonTab t) { t.group = this; Changed(); }; }

        public string Name { get; set; }
        public RibbonList<RibbonTab> Tabs { get { return tabs; } }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public ContextualTabColor Color { get { return color; } set { color = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }

        internal void Changed() { if (ribbon != null) ribbon.Rebuild(); }
    }

    public class RibbonTab : Component
    {
        private readonly RibbonList<RibbonGroup> groups = new RibbonList<RibbonGroup>();
        private bool enabled = true, visible = true;
        private string text;
        internal RibbonContextualTabGroup group;

        public RibbonTab() { groups.added = delegate { Changed(); }; }

        public string Name { get; set; }
        public string ToolTip { get; set; }
        public RibbonList<RibbonGroup> Groups { get { return groups; } }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public event EventHandler Select;
        public event EventHandler Deselect;

        public bool Selected
        {
            get { return Ribbon != null && Ribbon.SelectedTab == this; }
            set { if (value && Ribbon != null) Ribbon.SelectedTab = this; }
        }

        internal C1Ribbon Ribbon { get { return group == null ? null : group.ribbon; } }
        internal bool Shown { get { return visible && group != null && group.Visible; } }
        private void Changed() { if (group != null) group.Changed(); }

        internal void Raise(bool select)
        {
            EventHandler h = select ? Select : Deselect;
            if (h != null) h(this, EventArgs.Empty);
        }
    }

    public class RibbonGroup : Component
    {
        private readonly RibbonItemCollection items = new RibbonItemCollection();
        private bool enabled = true, visible = true;
        private string text;
        internal GroupPanel panel;

        public RibbonGroup() { items.added = delegate { Changed(); }; }

        public string Name { get; set; }
        public bool CanBeAddedToQat { get; set; }
        public RibbonItemCollection Items { get { return items; } }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }

        internal GroupPanel Panel { get { if (panel == null) panel = new GroupPanel(this); return panel; } }

        private void Changed()
        {
            if (panel != null) { panel.Invalidate(); RibbonItem.Relayout(panel); }
        }
    }

    internal class GroupPanel : Panel
    {
        internal readonly RibbonGroup group;
        public GroupPanel(RibbonGroup g) { group = g; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, Height - 18, Width - 2, 16);
            TextRenderer.DrawText(e.Graphics, group.Text, Font, r, SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
            e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 4, Width - 1, Height - 4);
        }
    }

    internal class ItemHost : Control, IArrange
    {
        internal const int RowH = 24;

        internal static int Lay(Control host, RibbonItemCollection items, int rows, int left, int top)
        {
            int x = left, colW = 0, row = 0;
            foreach (RibbonItem i in items)
            {
                Control v = i.View;
                if (v.Parent != host) host.Controls.Add(v);
                if (!i.Visible) continue;
                if (i is RibbonSeparator)
                {
                    if (row > 0) x += colW;
                    v.SetBounds(x + 2, top + 2, 2, rows * RowH - 4);
                    x += 6; colW = 0; row = 0;
                    continue;
                }
                int w = i.PrefWidth;
                v.SetBounds(x, top + row * RowH + 1, w, RowH - 2);
                colW = Math.Max(colW, w);
                if (++row == rows) { x += colW; colW = 0; row = 0; }
            }
            return x + colW - left;
        }

        public void Arrange()
        {
            SuspendLayout();
            int x = 0, h = ClientSize.Height, rows = Math.Max(1, (h - 20) / RowH);
            foreach (Control c in Controls)
            {
                GroupPanel p = (GroupPanel)c;
                p.Visible = p.group.Visible;
                p.Enabled = p.group.Enabled;
                if (!p.Visible) continue;
                int w = Math.Max(Lay(p, p.group.Items, rows, 4, 2) + 8, RibbonItem.Measure(p.group.Text) + 12);
                p.SetBounds(x, 0, w, h);
                p.Invalidate();
                x += w;
            }
            ResumeLayout();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Arrange();
        }
    }

    public class C1Ribbon : Control, ISupportInitialize
    {
        private const int CapH = 16, TabH = 22;
        private readonly RibbonList<RibbonContextualTabGroup> groups = new RibbonList<RibbonContextualTabGroup>();
        private readonly Button appButton = new Button();
        private readonly Header header;
        private readonly ItemHost page;
        private RibbonApplicationMenu appMenu;
        private ContextMenuStrip appStrip;
        private RibbonTab selected, shownTab;
        private bool initializing;

        public C1Ribbon()
        {
            groups.added = delegate(RibbonContextualTabGroup g) { g.ribbon = this; Rebuild(); };
            Dock = DockStyle.Top;
            Height = 130;
            header = new Header(this);
            header.Dock = DockStyle.Top;
            header.Height = CapH + TabH;
            page = new ItemHost();
            page.Dock = DockStyle.Fill;
            page.BackColor = Color.White;
            appButton.SetBounds(2, 2, 56, CapH + TabH - 4);
            appButton.FlatStyle = FlatStyle.Flat;
            appButton.BackColor = Color.SteelBlue;
            appButton.ForeColor = Color.White;
            appButton.Visible = false;
            appButton.Click += delegate { ShowApplicationMenu(); };
            header.Controls.Add(appButton);
            Controls.Add(page);
            Controls.Add(header);
        }

        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }
        public RibbonList<RibbonContextualTabGroup> ContextualTabGroups { get { return groups; } }
        public event EventHandler SelectedTabChanged;

        public RibbonApplicationMenu ApplicationMenuHolder
        {
            get { return appMenu; }
            set
            {
                appMenu = value;
                appButton.Visible = value != null;
                appButton.Text = value == null || string.IsNullOrEmpty(value.Text) ? "Menu" : value.Text;
            }
        }

        public RibbonTab SelectedTab
        {
            get { if (selected == null) selected = FirstShown(); return selected; }
            set
            {
                RibbonTab old = SelectedTab;
                if (value == old) return;
                selected = value;
                Rebuild();
                if (old != null) old.Raise(false);
                if (value != null) value.Raise(true);
                if (SelectedTabChanged != null) SelectedTabChanged(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Rebuild(); }

        private RibbonTab FirstShown()
        {
            foreach (RibbonContextualTabGroup g in groups)
                foreach (RibbonTab t in g.Tabs)
                    if (t.Shown) return t;
            return null;
        }

        internal void Rebuild()
        {
            if (initializing) return;
            if (selected != null && !selected.Shown && FirstShown() != null) { SelectedTab = FirstShown(); return; }
            RibbonTab t = SelectedTab;
            if (t != null && t.Ribbon != this) t = null;
            if (t != shownTab || (t != null && t.Groups.Count != page.Controls.Count))
            {
                page.SuspendLayout();
                page.Controls.Clear();
                shownTab = t;
                if (t != null)
                    foreach (RibbonGroup g in t.Groups) page.Controls.Add(g.Panel);
                page.ResumeLayout();
            }
            page.Enabled = t == null || t.Enabled;
            page.Arrange();
            header.Invalidate();
        }

        private void ShowApplicationMenu()
        {
            if (appStrip == null) appStrip = new ContextMenuStrip();
            appMenu.Fill(appStrip.Items);
            appStrip.Show(appButton, new Point(0, appButton.Height));
        }

        private static Color Tint(ContextualTabColor c)
        {
            return c == ContextualTabColor.Red ? Color.FromArgb(250, 200, 200)
                : c == ContextualTabColor.Green ? Color.FromArgb(200, 235, 200) : Color.FromArgb(252, 222, 180);
        }

        private class Header : Control
        {
            private readonly C1Ribbon r;
            private readonly ToolTip tip = new ToolTip();
            private RibbonTab hover;

            public Header(C1Ribbon ribbon)
            {
                r = ribbon;
                DoubleBuffered = true;
                BackColor = Color.FromArgb(223, 231, 241);
            }

            private int Start { get { return r.appButton.Visible ? r.appButton.Right + 6 : 4; } }

            private RibbonTab TabAt(Point p)
            {
                int x = Start;
                foreach (RibbonContextualTabGroup g in r.groups)
                {
                    if (!g.Visible) continue;
                    foreach (RibbonTab t in g.Tabs)
                    {
                        if (!t.Visible) continue;
                        int w = Measure(t);
                        if (p.Y >= CapH && p.X >= x && p.X < x + w) return t;
                        x += w;
                    }
                    x += 4;
                }
                return null;
            }

            private static int Measure(RibbonTab t) { return RibbonItem.Measure(t.Text) + 20; }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics gr = e.Graphics;
                int x = Start;
                foreach (RibbonContextualTabGroup g in r.groups)
                {
                    if (!g.Visible) continue;
                    int gx = x;
                    foreach (RibbonTab t in g.Tabs)
                        if (t.Visible) x += Measure(t);
                    if (x == gx) continue;
                    using (Brush b = new SolidBrush(Tint(g.Color)))
                        gr.FillRectangle(b, gx, 0, x - gx, CapH);
                    TextRenderer.DrawText(gr, g.Text, Font, new Rectangle(gx, 0, x - gx, CapH), Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    int tx = gx;
                    foreach (RibbonTab t in g.Tabs)
                    {
                        if (!t.Visible) continue;
                        Rectangle rc = new Rectangle(tx, CapH, Measure(t), TabH);
                        if (t == r.SelectedTab)
                        {
                            gr.FillRectangle(Brushes.White, rc.X, rc.Y + 1, rc.Width, rc.Height);
                            gr.DrawLines(SystemPens.ControlDark, new Point[] { new Point(rc.X, rc.Bottom), new Point(rc.X, rc.Y + 1), new Point(rc.Right - 1, rc.Y + 1), new Point(rc.Right - 1, rc.Bottom) });
                        }
                        TextRenderer.DrawText(gr, t.Text, Font, rc, t.Enabled ? Color.Black : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                        tx += rc.Width;
                    }
                    x += 4;
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                RibbonTab t = TabAt(e.Location);
                if (e.Button == MouseButtons.Left && t != null && t.Enabled) r.SelectedTab = t;
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                RibbonTab t = TabAt(e.Location);
                if (t == hover) return;
                hover = t;
                tip.SetToolTip(this, t == null ? null : t.ToolTip);
            }
        }
    }

    public class C1StatusBar : Control, ISupportInitialize, IArrange
    {
        private readonly RibbonItemCollection left = new RibbonItemCollection();
        private readonly RibbonItemCollection right = new RibbonItemCollection();

        public C1StatusBar()
        {
            left.added = right.added = delegate { Arrange(); };
            Dock = DockStyle.Bottom;
            Height = 23;
            BackColor = Color.FromArgb(223, 231, 241);
        }

        public RibbonItemCollection LeftPaneItems { get { return left; } }
        public RibbonItemCollection RightPaneItems { get { return right; } }
        public void BeginInit() { }
        public void EndInit() { Arrange(); }

        public void Arrange()
        {
            ItemHost.Lay(this, left, 1, 2, 0);
            int w = ItemHost.Lay(this, right, 1, 0, 0);
            ItemHost.Lay(this, right, 1, ClientSize.Width - w - 2, 0);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Arrange();
        }
    }
}
