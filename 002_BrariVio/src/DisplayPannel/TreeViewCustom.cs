/*
 * Tree view used for the floor list and for access point lists. Switching DisplayMode to
 * AccessPoint builds a two-image list of drawn icons, while NoIcon removes the images. When
 * DrawMode is OwnerDrawText, OnDrawNode paints the selection background and text itself, and base
 * handlers still run afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariVio.DisplayPannel
{
    /// <summary>
    /// TreeView that is a view part for presenters. In AccessPoint mode nodes use image 0 (access
    /// point) and 1 (selected access point). With DrawMode OwnerDrawText the text is drawn here.
    /// </summary>
    public class TreeViewCustom : TreeView, IView
    {
        public enum DisplayType
        {
            NoIcon,
            AccessPoint
        }

        private DisplayType displayMode = DisplayType.NoIcon;
        private PresenterBase presenter;

        public PresenterBase Presenter
        {
            get { return presenter; }
            set { presenter = value; }
        }

        public DisplayType DisplayMode
        {
            get { return displayMode; }
            set
            {
                displayMode = value;
                // An existing ImageList is kept here. Because NoIcon sets it to null, switching
                // back to AccessPoint builds new images.
                if (value == DisplayType.AccessPoint)
                {
                    if (ImageList == null)
                        ImageList = CreateAccessPointImages();
                    // Both indexes are 0, so nodes show the grey icon even when selected unless a
                    // node sets its own index.
                    ImageIndex = 0;
                    SelectedImageIndex = 0;
                }
                else
                {
                    ImageList = null;
                }
            }
        }

        /// <summary>
        /// The order of adding fixes the indexes: 0 is the grey icon and 1 is LightSeaGreen, the
        /// same colour AccessPoint uses when highlighted.
        /// </summary>
        private static ImageList CreateAccessPointImages()
        {
            ImageList list = new ImageList();
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.ImageSize = new Size(16, 16);
            list.Images.Add(DrawAccessPoint(Color.DimGray));
            list.Images.Add(DrawAccessPoint(Color.LightSeaGreen));
            return list;
        }

        private static Bitmap DrawAccessPoint(Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(color, 1.5f))
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The dot is centred at (8, 12.5) near the bottom. Both arcs share the horizontal
                // centre x=8, and the sweep from 225° to 315° draws the upper quarter of each
                // circle, like signal waves above the dot.
                g.FillEllipse(brush, 5.5f, 10f, 5f, 5f);
                g.DrawArc(pen, 3f, 6f, 10f, 10f, 225, 90);
                g.DrawArc(pen, 0.5f, 2.5f, 15f, 15f, 225, 90);
            }
            return bmp;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Empty bounds are skipped. In other draw modes, only the base method runs.
            if (DrawMode == TreeViewDrawMode.OwnerDrawText && !e.Bounds.IsEmpty)
            {
                bool selected = (e.State & TreeNodeStates.Selected) != 0;
                Color back = selected ? SystemColors.Highlight : BackColor;
                // The node's own ForeColor is used when set; otherwise the tree's ForeColor is
                // used.
                Color fore = selected ? SystemColors.HighlightText : (e.Node.ForeColor.IsEmpty ? ForeColor : e.Node.ForeColor);
                using (SolidBrush brush = new SolidBrush(back))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
                // NoPrefix keeps an '&' in a floor or access point name visible instead of turning
                // it into a mnemonic underline.
                TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? Font, e.Bounds, fore,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            // This runs in every case, so DrawNode event subscribers still get the node.
            base.OnDrawNode(e);
        }
    }
}
