/*
 * Holds one floor of a project: a name, the floor-plan bitmap, notes, several drawing layers and
 * an access-point layer. New fills the bitmap from a chosen picture or a drawn template. Load_v0
 * reads the bitmap and layers from a folder beside a project file. Validate collects messages from
 * the access points.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing;


namespace BrariVio
{
	[Serializable]
    public class ProjectFloor
    {
        public string name;
        public Bitmap fp_image;
        public DrawingLayer fp_layer;
        public APLayer ap_layer;
        public DrawingLayer zone_layer;
        public ArrayList notes;
        public DrawingLayer survepath_layer;
        public DrawingLayer lt_layer;

        public ProjectFloor()
        {
            name = "";
            fp_layer = new DrawingLayer();
            ap_layer = new APLayer();
            zone_layer = new DrawingLayer();
            notes = new ArrayList();

            survepath_layer = new DrawingLayer();
            lt_layer = new DrawingLayer();

            fp_layer.FileExtension = "fpl";
            ap_layer.FileExtension = "apl";
            zone_layer.FileExtension = "zn";
            survepath_layer.FileExtension = "sp";
            lt_layer.FileExtension = "lt";

        }

        /// <summary>
        /// Appends each access point's Validate text to the incoming message; with no access points
        /// the message is returned unchanged.
        /// </summary>
        public string Validate(string message)
        {
            ArrayList ap_list = ap_layer.get_ap_devices();
            foreach (AccessPoint a in ap_list)
            {
                message += a.Validate();
            }

            return message;
        }

        
        public void New()
        {
            if (MessageBox.Show("Would you like to load a floorplan, or draw one from scratch?\n\nPress No to draw from scratch.", "New Floorplan", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                OpenFileDialog OpenDialog = new OpenFileDialog();
                OpenDialog.Filter = "Picture Files (JPEG, PNG, BMP)|*.jpg;*.jpeg;*.png;*.bmp";
                if (OpenDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Bitmap TempBitmap = new Bitmap(OpenDialog.FileName);

                        float max = (float)Math.Max(TempBitmap.Width, TempBitmap.Height);
                        // Keeps the aspect ratio. For example, 2000x1500 gives a scale of 0.5 and
                        // becomes 1000x750, and images with no side over 1000 pixels are kept as
                        // they are.
                        if (max > 1000)
                        {
                            float scale = 1000.0f / max;
                            Bitmap tmp2 = new Bitmap( (int)(scale * TempBitmap.Width), (int)(scale * TempBitmap.Height ));
                            Graphics g2 = Graphics.FromImage(tmp2);
                            g2.DrawImage(TempBitmap, new Rectangle(0, 0, tmp2.Width, tmp2.Height ),
                                0, 0, TempBitmap.Width, TempBitmap.Height,
                                GraphicsUnit.Pixel);
                            g2.Dispose();

                            TempBitmap.Dispose();
                            TempBitmap = tmp2;
                        }

                        // Copying into a new bitmap lets TempBitmap, which may hold the opened
                        // file, be disposed.
                        fp_image = new Bitmap(TempBitmap);
                        TempBitmap.Dispose();
                    }
                    catch
                    {
                        // Any load or scaling failure becomes an exception naming the file, and
                        // the original exception is dropped.
                        throw (new Exception("Error Loading Image: " + OpenDialog.FileName + " The file may be corrupt, or an unsupported format."));
                    }
                }
                else
                {
                    // Cancelling throws, so callers must catch to abort; fp_image and name stay
                    // unchanged.
                    throw (new Exception("Floor creation cancelled."));
                }
                // For example, ground.png gives the name ground.
                name = Path.GetFileNameWithoutExtension(OpenDialog.FileName);
            }
            else
            {

                int w = 800;
                int h = 600;

                Bitmap iBitmap = new Bitmap(w, h);

                Graphics g = Graphics.FromImage(iBitmap);


                //fill with white
                SolidBrush DestBrush = new SolidBrush(Color.White);
                g.FillRectangle(DestBrush, 0, 0, w, h );
                DestBrush.Dispose();

                int margin = 10;
                Pen drawPen = new Pen(Color.DarkGray, 1);

                // The outer border is inset by 10 pixels: it starts at (10,10) and is 780x580.
                Rectangle r = new Rectangle(margin, margin, w - (2 * margin), h - (2 * margin));
                g.DrawRectangle(drawPen, r);

                // Lower-right title box: X=560, Y=540, width 800-560-10=230 and height
                // 600-540-10=50, with the text drawn at (580,550).
                r.X = (int)(w * 0.7);
                r.Y = (int)(h * 0.9);
                r.Width = w - r.X - margin;
                r.Height = h - r.Y - margin;

                g.DrawRectangle(drawPen, r);



                Font f = new Font("Monospaced", 12f, FontStyle.Bold);
                DestBrush = new SolidBrush(Color.DarkGray);
                Point p = new Point(r.X + (margin * 2), r.Y + margin);

                g.DrawString("BrariVio Eval", f, DestBrush, p);

                DestBrush.Dispose();
                f.Dispose();
                drawPen.Dispose();
                g.Dispose();

                fp_image = iBitmap;
            }
        }

        public void Load_v0(string FileHeader, string floor)
        {
           
            //load a data file
            //determine data file directory
            string name = Path.GetFileNameWithoutExtension(FileHeader);
            // For example, C:\proj\site.dat reads C:\proj\site\floor_plan.jpg and the layer files
            // in that folder.
            string subdir = Path.GetDirectoryName(FileHeader) + "\\" + name;
            Bitmap tmp1 = new Bitmap(subdir + "\\" + "floor_plan.jpg");

            fp_image = new Bitmap(tmp1);
            tmp1.Dispose();

            fp_layer.load(subdir);
            ap_layer.load(subdir);
            zone_layer.load(subdir);

            lt_layer.load(subdir);

            // The local name hides the field, so the floor takes the caller's floor argument as
            // its name.
            this.name = floor;
        }
    }
}
