// Stands in for the ComponentOne command controls (C1.Win.C1Command): commands, links and context menus on WinForms menus.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public enum VisualStyle { Office2010Silver, Office2010Blue, Office2003Olive }

    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    public class ClickEventArgs : EventArgs
    {
        public ClickEventArgs(C1CommandLink callerLink) { CallerLink = callerLink; }
        public C1CommandLink CallerLink { get; private set; }
    }

    public class C1Command : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string ShortcutText { get; set; }
        public bool Checked { get; set; }
        public event ClickEventHandler Click;

        internal void OnClick(C1CommandLink link)
        {
            if (Click != null) Click(this, new ClickEventArgs(link));
        }
    }

    public class C1CommandLink : Component
    {
        private string text;
        internal C1CommandLinks owner;

        public C1CommandLink() { }
        public C1CommandLink(C1Command command) { Command = command; }

        public C1Command Command { get; set; }
        public bool DefaultItem { get; set; }
        public int SortOrder { get; set; }
        public string Text
        {
            get { return text ?? (Command == null ? null : Command.Text); }
            set { text = value; }
        }
        public int Index { get { return owner == null ? -1 : owner.IndexOf(this); } }

        internal ToolStripMenuItem CreateMenuItem()
        {
            ToolStripMenuItem mi = new ToolStripMenuItem(Text ?? "");
            C1CommandMenu sub = Command as C1CommandMenu;
            if (sub != null)
                sub.Fill(mi.DropDownItems);
            else if (Command != null)
            {
                mi.Checked = Command.Checked;
                mi.Click += delegate { Command.OnClick(this); };
            }
            if (DefaultItem) mi.Font = new Font(mi.Font, FontStyle.Bold);
            return mi;
        }
    }

    public class C1CommandLinks : Collection<C1CommandLink>
    {
        protected override void InsertItem(int index, C1CommandLink item)
        {
            base.InsertItem(index, item);
            item.owner = this;
        }

        public void AddRange(C1CommandLink[] links)
        {
            foreach (C1CommandLink l in links) Add(l);
        }
    }

    public class C1CommandMenu : C1Command
    {
        private readonly C1CommandLinks links = new C1CommandLinks();
        public C1CommandLinks CommandLinks { get { return links; } }

        internal void Fill(ToolStripItemCollection items)
        {
            foreach (C1CommandLink l in links) items.Add(l.CreateMenuItem());
        }
    }

    public class C1ContextMenu : C1CommandMenu
    {
        private ContextMenuStrip strip;
        /// <summary>
        /// VisualStyleBase is only stored in this stub, so the menu it shows keeps the plain
        /// ContextMenuStrip look; the real C1ContextMenu draws itself in the chosen visual style.
        /// </summary>
        public string ControlName { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public void ShowContextMenu(Control control, Point pos)
        {
            if (strip == null) strip = new ContextMenuStrip();
            List<ToolStripItem> old = new List<ToolStripItem>();
            foreach (ToolStripItem it in strip.Items) old.Add(it);
            strip.Items.Clear();
            foreach (ToolStripItem it in old) it.Dispose();
            Fill(strip.Items);
            strip.Show(control, pos);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && strip != null) strip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class C1CommandHolder : Component, ISupportInitialize
    {
        private readonly List<C1Command> commands = new List<C1Command>();
        public List<C1Command> Commands { get { return commands; } }
        public Control Owner { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
