// Stands in for the ComponentOne ribbon controls (C1.Win.C1Ribbon): the ribbon items, shown as WinForms controls and menu items.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public enum ContextualTabColor { Red, Orange, Green }
    public enum RibbonComboBoxStyle { DropDown, DropDownList }
    public enum ComboBoxAutoCompleteMode { _None }
    public enum TextImageRelation { ImageBeforeText, ImageAboveText }
    public enum FontPadding { Normal, Button }
    public enum VisualStyle { Custom }

    public class RibbonList<T> : Collection<T>
    {
        internal Action<T> added;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (added != null) added(item);
        }
    }

    public class RibbonItemCollection : RibbonList<RibbonItem>
    {
        protected override void InsertItem(int index, RibbonItem item)
        {
            item.owner = this;
            base.InsertItem(index, item);
        }

        public void Add(string text) { Add(new RibbonButton(text)); }
    }

    internal interface IArrange { void Arrange(); }

    public abstract class RibbonItem : Component
    {
        internal static readonly ToolTip Tips = new ToolTip();
        private string text, toolTip;
        private bool enabled = true, visible = true;
        private Image small, large, fitSrc, fit;
        internal RibbonItemCollection owner;
        internal Control view;
        internal ToolStripItem menuView;

        public string Name { get; set; }
        public string Description { get; set; }
        public Font Font { get; set; }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public string ToolTip { get { return toolTip; } set { toolTip = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public Image SmallImage { get { return small; } set { small = value; Changed(); } }
        public Image LargeImage { get { return large; } set { large = value; Changed(); } }
        public event EventHandler Click;

        internal void OnClick()
        {
            if (enabled && Click != null) Click(this, EventArgs.Empty);
        }

        internal Image Icon
        {
            get
            {
                Image i = small ?? large;
                if (i == null || i.Height <= 16) return i;
                if (i != fitSrc) { fitSrc = i; fit = new Bitmap(i, Math.Max(1, i.Width * 16 / i.Height), 16); }
                return fit;
            }
        }

        internal Control View
        {
            get { if (view == null) { view = CreateView(); Sync(); } return view; }
        }

        internal ToolStripItem MenuView
        {
            get { if (menuView == null) { menuView = CreateMenuView(); Sync(); } return menuView; }
        }

        internal virtual int PrefWidth
        {
            get { return Measure(text) + (Icon == null ? 10 : 30); }
        }

        internal static int Measure(string s)
        {
            return string.IsNullOrEmpty(s) ? 0 : TextRenderer.MeasureText(s, Control.DefaultFont).Width;
        }

        internal static Button NewButton()
        {
            Button b = new Button();
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            b.ImageAlign = ContentAlignment.MiddleLeft;
            b.TextAlign = ContentAlignment.MiddleLeft;
            return b;
        }

        internal static void DropDown(Control c, ContextMenuStrip m, RibbonItemCollection items)
        {
            m.Items.Clear();
            foreach (RibbonItem i in items) m.Items.Add(i.MenuView);
            m.Show(c, 0, c.Height);
        }

        protected virtual Control CreateView()
        {
            Button b = NewButton();
            b.Click += delegate { OnClick(); };
            return b;
        }

        protected virtual ToolStripItem CreateMenuView()
        {
            ToolStripMenuItem m = new ToolStripMenuItem();
            m.Click += delegate { OnClick(); };
            return m;
        }

        private void Changed()
        {
            bool relayout = view != null && view.Parent != null;
            Sync();
            if (relayout) Relayout(view);
        }

        internal static void Relayout(Control c)
        {
            for (; c != null; c = c.Parent)
            {
                IArrange a = c as IArrange;
                if (a != null) { a.Arrange(); return; }
            }
        }

        internal virtual void Sync()
        {
            if (view != null)
            {
                view.Enabled = enabled;
                view.Visible = visible;
                if (view is ButtonBase) { view.Text = text; ((ButtonBase)view).Image = Icon; }
                else if (view is Label) { view.Text = text; ((Label)view).Image = Icon; }
                Tips.SetToolTip(view, toolTip);
            }
            if (menuView != null)
            {
                menuView.Enabled = enabled;
                menuView.Visible = visible;
                menuView.Text = text;
                menuView.Image = Icon;
                menuView.ToolTipText = toolTip;
            }
        }
    }

    public class RibbonButton : RibbonItem
    {
        public RibbonButton() { }
        public RibbonButton(string text) { Text = text; }
        /// <summary>
        /// Only stored in this stub: the button view always places the image before the text,
        /// whereas in ComponentOne a button set to ImageAboveText is laid out with its image above
        /// the text.
        /// </summary>
        public TextImageRelation TextImageRelation { get; set; }
    }

    public class RibbonToggleButton : RibbonItem
    {
        private bool pressed;
        public string ToggleGroupName { get; set; }

        public bool Pressed
        {
            get { return pressed; }
            set
            {
                pressed = value;
                if (value && !string.IsNullOrEmpty(ToggleGroupName) && owner != null)
                    foreach (RibbonItem i in owner)
                    {
                        RibbonToggleButton t = i as RibbonToggleButton;
                        if (t != null && t != this && t.pressed && t.ToggleGroupName == ToggleGroupName) t.Pressed = false;
                    }
                Sync();
            }
        }

        protected override Control CreateView()
        {
            CheckBox c = new CheckBox();
            c.Appearance = Appearance.Button;
            c.FlatStyle = FlatStyle.Flat;
            c.FlatAppearance.BorderSize = 0;
            c.AutoCheck = false;
            c.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            c.ImageAlign = ContentAlignment.MiddleLeft;
            c.TextAlign = ContentAlignment.MiddleLeft;
            c.Click += delegate { if (Enabled) { Pressed = !pressed; OnClick(); } };
            return c;
        }

        internal override void Sync()
        {
            base.Sync();
            if (view != null) { ((CheckBox)view).Checked = pressed; view.BackColor = pressed ? Color.FromArgb(255, 226, 148) : Color.White; }
            if (menuView != null) ((ToolStripMenuItem)menuView).Checked = pressed;
        }
    }

    public class RibbonCheckBox : RibbonItem
    {
        private bool isChecked;
        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Sync();
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            }
        }

        internal override int PrefWidth { get { return base.PrefWidth + 20; } }

        protected override Control CreateView()
        {
            CheckBox c = new CheckBox();
            c.CheckedChanged += delegate { Checked = c.Checked; };
            return c;
        }

        internal override void Sync()
        {
            base.Sync();
            if (view != null) ((CheckBox)view).Checked = isChecked;
        }
    }

    public class RibbonLabel : RibbonItem
    {
        public FontPadding FontPadding { get; set; }
        public int MaxTextWidth { get; set; }

        internal override int PrefWidth
        {
            get { int w = base.PrefWidth; return MaxTextWidth > 0 ? Math.Min(w, MaxTextWidth) : w; }
        }

        protected override Control CreateView()
        {
            Label l = new Label();
            l.TextAlign = ContentAlignment.MiddleLeft;
            l.ImageAlign = ContentAlignment.MiddleLeft;
            l.AutoEllipsis = true;
            return l;
        }

        internal override void Sync()
        {
            base.Sync();
            if (view != null) view.Padding = new Padding(Icon == null ? 0 : 18, 0, 0, 0);
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        public bool HiddenMode { get; set; }
        internal override int PrefWidth { get { return 6; } }

        protected override Control CreateView()
        {
            Label l = new Label();
            l.BorderStyle = BorderStyle.Fixed3D;
            return l;
        }

        protected override ToolStripItem CreateMenuView() { return new ToolStripSeparator(); }
    }

    public class RibbonListItem : RibbonItem
    {
        private readonly RibbonItemCollection items = new RibbonItemCollection();
        public RibbonItemCollection Items { get { return items; } }

        internal override void Sync()
        {
            if (menuView == null) { base.Sync(); return; }
            string s = null;
            Image img = null;
            foreach (RibbonItem i in items)
            {
                if (i is RibbonSeparator) continue;
                s = s == null ? i.Text : s + " " + i.Text;
                img = img ?? i.Icon;
            }
            menuView.Text = s;
            menuView.Image = img;
            menuView.Enabled = Enabled;
            menuView.Visible = Visible;
            menuView.ToolTipText = ToolTip;
        }

        protected override ToolStripItem CreateMenuView()
        {
            foreach (RibbonItem i in items)
                if (i is RibbonSeparator) return new ToolStripSeparator();
            return base.CreateMenuView();
        }
    }

    public class RibbonSplitButton : RibbonItem
    {
        private readonly RibbonItemCollection items = new RibbonItemCollection();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private Button main;
        public RibbonItemCollection Items { get { return items; } }
        internal override int PrefWidth { get { return base.PrefWidth + 16; } }

        protected override Control CreateView()
        {
            Panel p = new Panel();
            main = NewButton();
            main.Dock = DockStyle.Fill;
            main.Click += delegate { OnClick(); };
            Button arrow = NewButton();
            arrow.Text = "\u25BE";
            arrow.Width = 16;
            arrow.Dock = DockStyle.Right;
            arrow.Click += delegate { DropDown(p, menu, items); };
            p.Controls.Add(main);
            p.Controls.Add(arrow);
            return p;
        }

        internal override void Sync()
        {
            base.Sync();
            if (main == null) return;
            main.Text = Text;
            main.Image = Icon;
            Tips.SetToolTip(main, ToolTip);
        }
    }

    public class RibbonGalleryItem : RibbonItem
    {
        public RibbonGalleryItem(string text, Image image) { Text = text; SmallImage = image; }
    }

    public class RibbonGallery : RibbonItem
    {
        private readonly RibbonItemCollection items = new RibbonItemCollection();
        private readonly RibbonItemCollection menuItems = new RibbonItemCollection();
        private int selectedIndex = -1;
        public RibbonItemCollection Items { get { return items; } }
        public RibbonItemCollection MenuItems { get { return menuItems; } }
        public event EventHandler SelectedIndexChanged;

        public RibbonGallery() { items.added = delegate { Sync(); }; }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= items.Count) throw new ArgumentOutOfRangeException("value");
                if (value == selectedIndex) return;
                selectedIndex = value;
                Sync();
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        internal override int PrefWidth
        {
            get
            {
                int w = Measure(Text);
                foreach (RibbonItem i in items) w = Math.Max(w, Measure(i.Text));
                return w + 50;
            }
        }

        protected override Control CreateView()
        {
            Button b = NewButton();
            ContextMenuStrip m = new ContextMenuStrip();
            b.Click += delegate
            {
                m.Items.Clear();
                for (int n = 0; n < items.Count; n++)
                {
                    int ix = n;
                    ToolStripMenuItem mi = new ToolStripMenuItem(items[n].Text, items[n].Icon);
                    mi.Checked = n == selectedIndex;
                    mi.Click += delegate { SelectedIndex = ix; };
                    m.Items.Add(mi);
                }
                if (menuItems.Count > 0) m.Items.Add(new ToolStripSeparator());
                foreach (RibbonItem i in menuItems) m.Items.Add(i.MenuView);
                m.Show(b, 0, b.Height);
            };
            return b;
        }

        internal override void Sync()
        {
            base.Sync();
            if (view == null) return;
            RibbonItem sel = selectedIndex < 0 ? null : items[selectedIndex];
            view.Text = (sel == null ? Text : sel.Text) + " \u25BE";
            ((Button)view).Image = sel == null ? Icon : sel.Icon;
        }
    }

    public class RibbonComboBox : RibbonItem
    {
        private readonly RibbonItemCollection items = new RibbonItemCollection();
        private int selectedIndex = -1;
        private string label;
        private ComboBox combo;
        public RibbonComboBoxStyle DropDownStyle { get; set; }
        public ComboBoxAutoCompleteMode AutoCompleteMode { get; set; }
        public int GapBeforeTextArea { get; set; }
        public int LabelWidth { get; set; }
        /// <summary>
        /// MaxLength is only stored in this stub and never reaches the ComboBox view, so typed text
        /// is not limited; the ComponentOne combo box caps the length of text typed into its text
        /// area with it.
        /// </summary>
        public int MaxLength { get; set; }
        public int TextAreaWidth { get; set; }
        public RibbonItemCollection Items { get { return items; } }
        public event EventHandler SelectedIndexChanged;

        public RibbonComboBox() { items.added = delegate { Fill(); }; }

        public string Label { get { return label; } set { label = value; Sync(); } }
        public RibbonItem SelectedItem { get { return selectedIndex < 0 ? null : items[selectedIndex]; } }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= items.Count) throw new ArgumentOutOfRangeException("value");
                if (value == selectedIndex) return;
                selectedIndex = value;
                if (combo != null && combo.SelectedIndex != value) combo.SelectedIndex = value;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        private int LabelPart
        {
            get { return string.IsNullOrEmpty(label) ? 0 : LabelWidth > 0 ? LabelWidth : Measure(label) + 6; }
        }

        internal override int PrefWidth
        {
            get { return LabelPart + (TextAreaWidth > 0 ? TextAreaWidth : 100) + 20; }
        }

        private void Fill()
        {
            if (combo == null) return;
            combo.Items.Clear();
            foreach (RibbonItem i in items) combo.Items.Add(i.Text ?? "");
            combo.SelectedIndex = selectedIndex;
        }

        protected override Control CreateView()
        {
            Panel p = new Panel();
            Label l = new Label();
            l.TextAlign = ContentAlignment.MiddleLeft;
            combo = new ComboBox();
            combo.DropDownStyle = DropDownStyle == RibbonComboBoxStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            combo.Dock = DockStyle.Fill;
            l.Dock = DockStyle.Left;
            p.Controls.Add(combo);
            p.Controls.Add(l);
            Fill();
            combo.SelectedIndexChanged += delegate { if (combo.SelectedIndex != selectedIndex) SelectedIndex = combo.SelectedIndex; };
            return p;
        }

        internal override void Sync()
        {
            base.Sync();
            if (view == null) return;
            Control l = view.Controls[1];
            l.Text = label;
            l.Width = LabelPart;
            l.Visible = LabelPart > 0;
            Tips.SetToolTip(combo, ToolTip);
        }
    }

    public class RibbonTrackBar : RibbonItem
    {
        private int min, max = 10, value, step = 1, tick = 1, width = 100;
        private bool syncing;
        public event EventHandler ValueChanged;
        public int Minimum { get { return min; } set { min = value; Sync(); } }
        public int Maximum { get { return max; } set { max = value; Sync(); } }
        public int StepFrequency { get { return step; } set { step = value; Sync(); } }
        public int TickFrequency { get { return tick; } set { tick = value; Sync(); } }
        public int Width { get { return width; } set { width = value; Sync(); } }

        public int Value
        {
            get { return value; }
            set
            {
                int v = Math.Max(min, Math.Min(max, value));
                if (v == this.value) return;
                this.value = v;
                Sync();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        internal override int PrefWidth { get { return width; } }

        protected override Control CreateView()
        {
            TrackBar t = new TrackBar();
            t.AutoSize = false;
            t.TickStyle = TickStyle.None;
            t.ValueChanged += delegate { if (!syncing) Value = t.Value; };
            return t;
        }

        internal override void Sync()
        {
            base.Sync();
            TrackBar t = view as TrackBar;
            if (t == null) return;
            syncing = true;
            t.Minimum = Math.Min(min, max);
            t.Maximum = max;
            t.SmallChange = step;
            t.TickFrequency = tick;
            t.Value = Math.Max(t.Minimum, Math.Min(max, value));
            syncing = false;
        }
    }

    public class RibbonNumericBox : RibbonItem
    {
        private decimal min, value;
        private string label;
        private bool syncing;
        private NumericUpDown box;

        public string Label { get { return label; } set { label = value; Sync(); } }
        public decimal Minimum { get { return min; } set { min = value; Sync(); } }
        public event EventHandler ValueChanged;
        public decimal Value { get { return value; } set { this.value = Math.Max(min, value); Sync(); if (ValueChanged != null) ValueChanged(this, EventArgs.Empty); } }

        internal override int PrefWidth { get { return Measure(label) + 76; } }

        protected override Control CreateView()
        {
            Panel p = new Panel();
            Label l = new Label();
            l.TextAlign = ContentAlignment.MiddleLeft;
            l.Dock = DockStyle.Left;
            box = new NumericUpDown();
            box.Maximum = decimal.MaxValue;
            box.Dock = DockStyle.Fill;
            box.ValueChanged += delegate { if (!syncing) Value = box.Value; };
            p.Controls.Add(box);
            p.Controls.Add(l);
            return p;
        }

        internal override void Sync()
        {
            base.Sync();
            if (view == null) return;
            view.Controls[1].Text = label;
            view.Controls[1].Width = Measure(label) + 6;
            syncing = true;
            box.Minimum = min;
            box.Value = Math.Max(min, value);
            syncing = false;
        }
    }
}
