// Stands in for the ComponentOne report component (C1.C1Report): a design read from XML, rendered to pages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Xml;

namespace C1.C1Report
{
    public class DataSource
    {
        /// <summary>
        /// In this stub, Recordset accepts only a DataTable; in the real C1Report, Recordset is
        /// typed object and takes other data sources as well.
        /// </summary>
        public DataTable Recordset { get; set; }
    }

    public class Field
    {
        public string Name { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Subreport is typed object here, and Emit lays out a subreport only when it is a C1Report
        /// other than the report itself; the real Field.Subreport is typed C1Report.
        /// </summary>
        public object Subreport { get; set; }
        public bool Visible { get; set; }
        internal string Kind, Column;
        internal Font Font;
        internal float X;
        internal bool SameLine, NewPage;
    }

    public class FieldCollection : List<Field>
    {
        public Field this[string name]
        {
            get { return Find(f => f.Name == name); }
        }
    }

    public class C1Report
    {
        internal const float PageW = 850, PageH = 1100, Margin = 50, LabelW = 150;
        List<List<PageItem>> pages = new List<List<PageItem>>();

        public string ReportName { get; set; }
        public readonly FieldCollection Fields = new FieldCollection();
        public readonly DataSource DataSource = new DataSource();
        public int OutlineRootLevel { get; set; }
        public int PageCount { get { return pages.Count; } }

        // Design file: <report name=".."><field name=".." kind="text|data|image|subreport" caption=".."
        // column=".." size="10" bold="true" x="0" sameLine="true" newPage="true"><report>..</report></field></report>
        public void Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            Load(doc.DocumentElement);
        }

        void Load(XmlElement e)
        {
            ReportName = e.GetAttribute("name");
            Fields.Clear();
            foreach (XmlElement fe in e.SelectNodes("field"))
            {
                Field f = new Field();
                f.Visible = true;
                f.Name = fe.GetAttribute("name");
                f.Kind = fe.GetAttribute("kind");
                if (Array.IndexOf(new[] { "text", "data", "image", "subreport" }, f.Kind) < 0)
                    throw new FormatException("Field " + f.Name + ": unknown kind '" + f.Kind + "'");
                f.Text = fe.GetAttribute("caption");
                f.Column = fe.GetAttribute("column");
                float size = fe.HasAttribute("size") ? float.Parse(fe.GetAttribute("size"), System.Globalization.CultureInfo.InvariantCulture) : 10;
                f.Font = new Font(FontFamily.GenericSansSerif, size * 100 / 72, fe.GetAttribute("bold") == "true" ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
                f.X = fe.HasAttribute("x") ? float.Parse(fe.GetAttribute("x"), System.Globalization.CultureInfo.InvariantCulture) : 0;
                f.SameLine = fe.GetAttribute("sameLine") == "true";
                f.NewPage = fe.GetAttribute("newPage") == "true";
                XmlElement sub = fe["report"];
                if (sub != null)
                {
                    C1Report r = new C1Report();
                    r.Load(sub);
                    f.Subreport = r;
                }
                Fields.Add(f);
            }
        }

        public void Render()
        {
            PageWriter w = new PageWriter();
            w.NewPage();
            Layout(w);
            pages = w.Pages;
        }

        void Layout(PageWriter w)
        {
            DataTable t = DataSource.Recordset;
            int i = 0;
            while (i < Fields.Count)
            {
                // a run of data/image fields is the detail block, repeated for each row
                int j = i;
                while (j < Fields.Count && (Fields[j].Kind == "data" || Fields[j].Kind == "image"))
                    j++;
                if (j == i)
                {
                    if (Fields[i].Visible)
                        Emit(Fields[i], null, w);
                    i++;
                    continue;
                }
                if (t != null)
                {
                    foreach (DataRow row in t.Rows)
                    {
                        // a row that fits on one page is kept together
                        PageWriter trial = new PageWriter();
                        trial.NewPage();
                        EmitRow(i, j, row, trial);
                        if (trial.Pages.Count == 1 && w.Y > Margin && w.Y + trial.Y - Margin > PageH - Margin)
                            w.NewPage();
                        EmitRow(i, j, row, w);
                    }
                }
                i = j;
            }
        }

        void EmitRow(int from, int to, DataRow row, PageWriter w)
        {
            for (int k = from; k < to; k++)
                if (Fields[k].Visible)
                    Emit(Fields[k], row, w);
            w.Y += 10;
        }

        void Emit(Field f, DataRow row, PageWriter w)
        {
            if (f.NewPage && w.Y > Margin)
                w.NewPage();
            float width = PageW - 2 * Margin - f.X;
            if (f.Kind == "text")
            {
                w.AddText(f.X, width, f.Text, f.Font, f.SameLine);
            }
            else if (f.Kind == "data")
            {
                object v = row[f.Column];
                string value = v == DBNull.Value ? "" : v.ToString();
                if (string.IsNullOrEmpty(f.Text))
                {
                    if (value.Length > 0)
                        w.AddText(f.X, width, value, f.Font, f.SameLine);
                }
                else
                {
                    w.AddText(f.X, LabelW, f.Text, f.Font, f.SameLine);
                    w.AddText(f.X + LabelW, width - LabelW, value, f.Font, true);
                }
            }
            else if (f.Kind == "image")
            {
                byte[] b = row[f.Column] as byte[];
                if (b == null || b.Length == 0)
                    return;
                Image img;
                using (MemoryStream ms = new MemoryStream(b))
                using (Image src = Image.FromStream(ms))
                    img = new Bitmap(src);
                w.AddImage(f.X, width, img, f.SameLine);
            }
            else
            {
                C1Report sub = f.Subreport as C1Report;
                if (sub != null && sub != this)
                    sub.Layout(w);
            }
        }

        public void DrawPage(Graphics g, int index)
        {
            foreach (PageItem it in pages[index])
            {
                if (it.Image != null)
                    g.DrawImage(it.Image, it.Rect);
                else
                    g.DrawString(it.Text, it.Font, Brushes.Black, it.Rect);
            }
        }

        public Image GetPageImage(int index, float dpi)
        {
            Bitmap b = new Bitmap((int)(PageW * dpi / 100), (int)(PageH * dpi / 100));
            b.SetResolution(dpi, dpi);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                g.ScaleTransform(dpi / 100, dpi / 100);
                DrawPage(g, index);
            }
            return b;
        }

        // Page 1 goes to fileName, page n > 1 to <name>_n<ext>; returns the files written.
        public string[] SavePages(string fileName)
        {
            string[] names = new string[pages.Count];
            for (int i = 0; i < pages.Count; i++)
            {
                names[i] = i == 0 ? fileName : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)),
                    Path.GetFileNameWithoutExtension(fileName) + "_" + (i + 1) + Path.GetExtension(fileName));
                using (Image img = GetPageImage(i, 150))
                    img.Save(names[i], System.Drawing.Imaging.ImageFormat.Png);
            }
            return names;
        }
    }

    class PageItem
    {
        public string Text;
        public Font Font;
        public Image Image;
        public RectangleF Rect;
    }

    // Lays items out top to bottom in 1/100 inch, starting a new page when one does not fit.
    class PageWriter
    {
        static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
        public List<List<PageItem>> Pages = new List<List<PageItem>>();
        public float Y;
        float lineTop;

        public void NewPage()
        {
            Pages.Add(new List<PageItem>());
            Y = lineTop = C1Report.Margin;
        }

        float Place(float h, bool sameLine)
        {
            float top = sameLine ? lineTop : Y;
            if (top + h > C1Report.PageH - C1Report.Margin && top > C1Report.Margin)
            {
                NewPage();
                top = Y;
            }
            lineTop = top;
            Y = Math.Max(sameLine ? Y : 0, top + h);
            return top;
        }

        public void AddText(float x, float width, string text, Font font, bool sameLine)
        {
            if (text == null)
                text = "";
            float h;
            lock (measure)
                h = measure.MeasureString(text.Length == 0 ? " " : text, font, (int)width).Height;
            float top = Place(h, sameLine);
            Pages[Pages.Count - 1].Add(new PageItem { Text = text, Font = font, Rect = new RectangleF(C1Report.Margin + x, top, width, h) });
        }

        public void AddImage(float x, float width, Image img, bool sameLine)
        {
            float s = Math.Min(1, Math.Min(width / img.Width, (C1Report.PageH - 2 * C1Report.Margin) / img.Height));
            float top = Place(img.Height * s, sameLine);
            Pages[Pages.Count - 1].Add(new PageItem { Image = img, Rect = new RectangleF(C1Report.Margin + x, top, img.Width * s, img.Height * s) });
        }
    }
}
