/*
 * Models one access point on the floor plan and draws it as a 16-unit circle centred on p, with an
 * optional direction line and a text block whose lines are chosen by DisplayItems flags.
 * UpdateTextNames takes the model name from the hardware database, and Validate checks values
 * after a project is loaded. The copy constructor copies each field declared here plus the base
 * fields enabled, pinned, length and name. The rt_* values are drawn only when sync2zalnofen is
 * set.
 */
using System;
using System.Drawing;
using System.Text;

namespace BrariVio
{
    /// <summary>
    /// An access point on the plan: p is its centre, the hit area is a 16-unit circle around it.
    /// Live (rt_*) values come from the controller it is synced with.
    /// </summary>
    [Serializable]
    public class AccessPoint : DrawingObject
    {
        public enum Orientation { Horizontal, Vertical }

        public Point p;
        public int device_id;
        public int radio_id;
        public int tuner_id;
        public string device_name_text;
        public Orientation orientation;
        public int direction_offset;
        public int tx_power;
        public bool Highlighted;
        public bool sync2zalnofen;
        public string sync_wtp_id;
        public bool rt_error;
        public int rt_channel;
        public int rt_tx_power;
        public int rt_clients;

        /// <summary>
        /// New access points start on radio 1 and tuner 1 at 20 dBm. The strings start empty rather
        /// than null, so drawing and validation can read them at once.
        /// </summary>
        public AccessPoint(int device_id)
        {
            this.device_id = device_id;
            radio_id = 1;
            tuner_id = 1;
            tx_power = 20;
            name = "AP";
            device_name_text = "";
            sync_wtp_id = "";
            orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// Point is a struct, so the copy gets its own position. Strings are immutable, so sharing
        /// them with the source is harmless.
        /// </summary>
        public AccessPoint(AccessPoint a)
        {
            enabled = a.enabled;
            pinned = a.pinned;
            length = a.length;
            name = a.name;
            p = a.p;
            device_id = a.device_id;
            radio_id = a.radio_id;
            tuner_id = a.tuner_id;
            device_name_text = a.device_name_text;
            orientation = a.orientation;
            direction_offset = a.direction_offset;
            tx_power = a.tx_power;
            Highlighted = a.Highlighted;
            sync2zalnofen = a.sync2zalnofen;
            sync_wtp_id = a.sync_wtp_id;
            rt_error = a.rt_error;
            rt_channel = a.rt_channel;
            rt_tx_power = a.rt_tx_power;
            rt_clients = a.rt_clients;
        }

        /// <summary>
        /// Takes the model name for device_id from the devices table.
        /// </summary>
        public void UpdateTextNames()
        {
            // Each call loads the whole devices table. If no row matches device_id,
            // device_name_text keeps its old value; if several rows match, the last one wins.
            HardwareDataSet.devicesDataTable devices = new HardwareDataSet.devicesDataTable();
            new HardwareDataSetTableAdapters.devicesTableAdapter().Fill(devices);
            foreach (HardwareDataSet.devicesRow d in devices)
            {
                if (d.device_id == device_id)
                    device_name_text = d.name;
            }
        }

        /// <summary>
        /// One line per problem found after loading, "" when there is none.
        /// </summary>
        public string Validate()
        {
            string s = "";
            // A device_id of 0 or less means no model was chosen. For example, name "AP" with
            // device_id 0, sync on and sync_wtp_id "abc" returns two lines.
            if (device_id < 1)
                s += name + ": no access point model\r\n";
            // This uses the same six-character minimum that EditAccessPointForm enforces on OK.
            if (sync2zalnofen && (sync_wtp_id == null || sync_wtp_id.Length < 6))
                s += name + ": controller device id too short\r\n";
            return s;
        }

        public override void draw_shape(Graphics g, DisplayItems items)
        {
            // The rectangle starts 8 units left of and above p, so the circle is centred on p with
            // radius 8.
            Rectangle r = new Rectangle(p.X - 8, p.Y - 8, 16, 16);
            // Highlighting wins over the error colour, and the error colour applies only to synced
            // access points.
            Color fill = Highlighted ? Color.LightSeaGreen : (sync2zalnofen && rt_error ? Color.IndianRed : Color.SteelBlue);
            // Enabled objects pass 90 and disabled ones pass 40.
            using (Brush b = new SolidBrush(Color2Transparent(enabled ? 90 : 40, fill)))
                g.FillEllipse(b, r);
            using (Pen pen = new Pen(Highlighted ? Color.OrangeRed : Color.Navy, Highlighted ? 3 : 2))
            {
                g.DrawEllipse(pen, r);
                if ((items & DisplayItems.AP_DIRECTION) != 0)
                {
                    // Degrees become radians. Because screen y grows downward, positive offsets
                    // turn clockwise: 90° gives cos≈0 and sin=1, and the int cast truncates the
                    // tiny cosine to 0, so the line ends at (p.X, p.Y+16), straight down.
                    double a = direction_offset * Math.PI / 180;
                    g.DrawLine(pen, p, new Point(p.X + (int)(16 * Math.Cos(a)), p.Y + (int)(16 * Math.Sin(a))));
                }
            }

            StringBuilder t = new StringBuilder();
            // Each set flag adds one line in this fixed order.
            if ((items & DisplayItems.OBJ_NAME) != 0) t.AppendLine(name);
            if ((items & DisplayItems.AP_DEVICE_TYPE) != 0) t.AppendLine(device_name_text);
            if ((items & DisplayItems.AP_ORIENTATION) != 0) t.AppendLine(orientation.ToString());
            if ((items & DisplayItems.AP_DIRECTION) != 0) t.AppendLine(direction_offset + "°");
            if ((items & DisplayItems.AP_RADIO) != 0) t.AppendLine("Radio " + radio_id);
            // Live values are only meaningful for an access point linked to a controller, so the
            // RT_* flags are ignored otherwise.
            if (sync2zalnofen)
            {
                if ((items & DisplayItems.RT_TX_POWER) != 0) t.AppendLine("Tx " + rt_tx_power + " dBm");
                if ((items & DisplayItems.RT_CHANNEL) != 0) t.AppendLine("Ch " + rt_channel);
                if ((items & DisplayItems.RT_CLIENTS) != 0) t.AppendLine("Clients " + rt_clients);
            }
            // With no flags set, nothing is drawn and no Font is created.
            if (t.Length == 0)
                return;
            // TrimEnd drops the newline AppendLine left after the last entry. The text starts at
            // p.X+9, just past the circle's right edge.
            using (Font f = new Font("Verdana", 8.0f, Highlighted ? FontStyle.Bold : FontStyle.Regular))
                g.DrawString(t.ToString().TrimEnd(), f, Highlighted ? Brushes.OrangeRed : Brushes.Black, p.X + 9, p.Y + 6);
        }

        /// <summary>
        /// Both location methods simply move the centre, so a drag and a reset behave the same way.
        /// </summary>
        public override void adjust_location(Point p)
        {
            this.p = p;
        }

        public override void reset_location(Point p)
        {
            this.p = p;
        }
    }
}
