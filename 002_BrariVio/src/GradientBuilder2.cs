/*
 * Turns the session's shared gradient into two things: a 256-entry table that maps gray levels to
 * gradient colors, and a small legend image with range labels. The constructor takes the gradient
 * editor from the session, and both methods render through that editor's builder, so they follow
 * whichever gradient it holds when called.
 */
using Inferno.Utilities;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.C1FlexGrid;

namespace BrariVio
{
    public class GradientBuilder2
    {
        private GradientTypeEditorUI gradientUI;

        public GradientTypeEditorUI gradient
        {
            get { return gradientUI; }
            set { gradientUI = value; }
        }

        public GradientBuilder2()
        {
            gradient = BrariVio.Framework.Session.Instance.gradient;
        }

        public ColorMap[] CreatePaletteIndex()
        {
            ColorMap[] map = new ColorMap[256];

            Rectangle r = new Rectangle(0, 0, 128, 10);
            Bitmap b = gradient.gradientBuilder.GetGradientImage(r);

            // Each of the 128 sampled columns supplies the color for two adjacent gray levels. For
            // example, column 5 covers grays 10 and 11, and column 127 covers grays 254 and 255.
            for (int j = 0; j < 128; j++)
            {
                Color c = b.GetPixel(j, 1);
                for (int i = 0; i < 2; i++)
                {
                    int x = (j * 2) + i;
                    if (x <= 255)
                    {
                        map[x] = new ColorMap();
                        // The old color is the pure gray (x,x,x), so a grayscale image remapped
                        // with this table takes on the gradient colors.
                        map[x].OldColor = Color.FromArgb(x, x, x);
                        map[x].NewColor = c;
                    }
                }
            }

            return map;
        }

        public Bitmap GetGradientImage(int gtype)
        {
            Bitmap gImage = new Bitmap(120, 40);
            Graphics g = Graphics.FromImage(gImage);
            Rectangle r = new Rectangle(0, 0, 120, 20);
            Bitmap b = gradient.gradientBuilder.GetGradientImage(r);

            g.DrawImage(b, new Point(0, 0));

            sbyte start = -127;
            sbyte end = -20;

            string str1 = string.Format("{0} dBm", start);
            string str2 = string.Format("{0} dBm", end);
            

            // The gradient fills the top 20 rows of the 40-pixel-high image, so the labels are
            // drawn below it at y=25.
            Point textL = new Point(0, 25);
            Point textR = new Point(70, 25);
            Font drawFont = new Font("Arial", 7, FontStyle.Regular);
            SolidBrush drawBrush = new SolidBrush(Color.Gray);

            g.DrawString(str1, drawFont, drawBrush, textL);
            g.DrawString(str2, drawFont, drawBrush, textR);
            drawBrush.Dispose();
            drawFont.Dispose();
            // The helper objects are released here, but the returned bitmap is not, so the caller
            // owns it and must dispose it.
            b.Dispose();
            g.Dispose();

            return gImage;
        }
    }
}
