using System;
using System.Collections.Generic;
using System.Drawing;

namespace BrariVio.LocationTracking
{
    /// <summary>
    /// A controller kept in the location layer and in project files; APList stays null until
    /// access points are known.
    /// </summary>
    [Serializable]
    public class ZalnoFen : DrawingObject
    {
        public string IPAddress;
        public string UserName;
        public string Password;
        public List<AP> APList;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ZalnoFen(string name, string ipAddress, string userName, string password)
        {
            this.name = name;
            IPAddress = ipAddress;
            UserName = userName;
            Password = password;
        }

        // The placed reference access points: a green square with the SSID beside it.
        public override void draw_shape(Graphics g, DisplayItems items)
        {
            if (APList == null)
                return;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                foreach (AP ap in APList)
                {
                    if (!ap.IsPlaced)
                        continue;
                    g.FillRectangle(Brushes.DarkGreen, ap.location.X - 6, ap.location.Y - 6, 12, 12);
                    g.DrawString(ap.SSID, font, Brushes.DarkGreen, ap.location.X + 8, ap.location.Y - 6);
                }
            }
        }
    }
}
