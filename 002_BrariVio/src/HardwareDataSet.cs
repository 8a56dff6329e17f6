/*
 * Builds a DataSet with eight typed tables, each declared by a name, a row factory, and column
 * name and type pairs. Each row class exposes its columns as typed properties: the getters read
 * through Get<T> and the setters write by column name. Table adapters fill these tables, as done
 * for devices and radio_tuners in EditAccessPointForm and AccessPoint.
 */
using System.Data;

namespace BrariVio
{
    // Typed data set over the hardware database (Config.sdf).
    public class HardwareDataSet : TypedDataSet
    {
        /// <summary>
        /// Each table is added to Tables and kept in its property, so the typed reference and the
        /// DataSet hold the same table object.
        /// </summary>
        public HardwareDataSet()
        {
            this.DataSetName = "HardwareDataSet";
            this.Tables.Add(this.materials = new materialsDataTable());
            this.Tables.Add(this.devices = new devicesDataTable());
            this.Tables.Add(this.radios = new radiosDataTable());
            this.Tables.Add(this.tuners = new tunersDataTable());
            this.Tables.Add(this.radio_tuners = new radio_tunersDataTable());
            this.Tables.Add(this.antennas = new antennasDataTable());
            this.Tables.Add(this.applications = new applicationsDataTable());
            this.Tables.Add(this.marker = new markerDataTable());
        }

        /// <summary>
        /// The setters are private, so the tables are fixed once the constructor has run.
        /// </summary>
        public materialsDataTable materials { get; private set; }
        public devicesDataTable devices { get; private set; }
        public radiosDataTable radios { get; private set; }
        public tunersDataTable tuners { get; private set; }
        public radio_tunersDataTable radio_tuners { get; private set; }
        public antennasDataTable antennas { get; private set; }
        public applicationsDataTable applications { get; private set; }
        public markerDataTable marker { get; private set; }

        /// <summary>
        /// Materials are listed by name with a double attenuation value.
        /// </summary>
        public class materialsDataTable : TypedTable<materialsRow>
        {
            /// <summary>
            /// The arguments are the table name, a lambda that wraps each builder in this row type,
            /// then pairs of column name and column type.
            /// </summary>
            public materialsDataTable()
                : base("materials", b => new materialsRow(b), "material_name", typeof(string), "attenuation", typeof(double))
            {
            }
        }

        public class materialsRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so rows come only from the table's factory lambda, not
            /// from outside code.
            /// </summary>
            internal materialsRow(DataRowBuilder b) : base(b)
            {
            }

            public string material_name { get { return Get<string>("material_name"); } set { this["material_name"] = value; } }
            public double attenuation { get { return Get<double>("attenuation"); } set { this["attenuation"] = value; } }
        }

        /// <summary>
        /// device_id is the key that AccessPoint.device_id, radios and radio_tuners refer to. The
        /// picture column holds raw bytes.
        /// </summary>
        public class devicesDataTable : TypedTable<devicesRow>
        {
            public devicesDataTable()
                : base("devices", b => new devicesRow(b), "device_id", typeof(int), "product_id", typeof(string), "name", typeof(string), "picture", typeof(byte[]))
            {
            }
        }

        public class devicesRow : TypedRow
        {
            internal devicesRow(DataRowBuilder b) : base(b)
            {
            }

            /// <summary>
            /// AccessPoint.UpdateTextNames and EditAccessPointForm match on this id and show name.
            /// </summary>
            public int device_id { get { return Get<int>("device_id"); } set { this["device_id"] = value; } }
            public string product_id { get { return Get<string>("product_id"); } set { this["product_id"] = value; } }
            public string name { get { return Get<string>("name"); } set { this["name"] = value; } }
            public byte[] picture { get { return Get<byte[]>("picture"); } set { this["picture"] = value; } }
        }

        /// <summary>
        /// Lists the radio numbers of each device, one row per radio.
        /// </summary>
        public class radiosDataTable : TypedTable<radiosRow>
        {
            public radiosDataTable()
                : base("radios", b => new radiosRow(b), "device_id", typeof(int), "radio", typeof(int))
            {
            }
        }

        public class radiosRow : TypedRow
        {
            internal radiosRow(DataRowBuilder b) : base(b)
            {
            }

            public int device_id { get { return Get<int>("device_id"); } set { this["device_id"] = value; } }
            public int radio { get { return Get<int>("radio"); } set { this["radio"] = value; } }
        }

        /// <summary>
        /// In this table product_id is an int, while in devices it is a string.
        /// </summary>
        public class tunersDataTable : TypedTable<tunersRow>
        {
            public tunersDataTable()
                : base("tuners", b => new tunersRow(b), "product_id", typeof(int), "sub_product_id", typeof(int), "is_support", typeof(int), "transmit_channel", typeof(int), "frequency", typeof(int))
            {
            }
        }

        public class tunersRow : TypedRow
        {
            internal tunersRow(DataRowBuilder b) : base(b)
            {
            }

            public int product_id { get { return Get<int>("product_id"); } set { this["product_id"] = value; } }
            public int sub_product_id { get { return Get<int>("sub_product_id"); } set { this["sub_product_id"] = value; } }
            public int is_support { get { return Get<int>("is_support"); } set { this["is_support"] = value; } }
            public int transmit_channel { get { return Get<int>("transmit_channel"); } set { this["transmit_channel"] = value; } }
            public int frequency { get { return Get<int>("frequency"); } set { this["frequency"] = value; } }
        }

        /// <summary>
        /// One row for each pair of radio and tuner of a device. EditAccessPointForm fills it per
        /// device and uses row order as the radioCombo index.
        /// </summary>
        public class radio_tunersDataTable : TypedTable<radio_tunersRow>
        {
            public radio_tunersDataTable()
                : base("radio_tuners", b => new radio_tunersRow(b), "device_id", typeof(int), "radio", typeof(int), "tuner_id", typeof(int), "frequency", typeof(int))
            {
            }
        }

        public class radio_tunersRow : TypedRow
        {
            internal radio_tunersRow(DataRowBuilder b) : base(b)
            {
            }

            /// <summary>
            /// AccessPoint.radio_id and tuner_id take their values from radio and tuner_id of the
            /// chosen row.
            /// </summary>
            public int device_id { get { return Get<int>("device_id"); } set { this["device_id"] = value; } }
            public int radio { get { return Get<int>("radio"); } set { this["radio"] = value; } }
            public int tuner_id { get { return Get<int>("tuner_id"); } set { this["tuner_id"] = value; } }
            /// <summary>
            /// Stored in thousandths of a GHz: 2412 is shown as 2.412 GHz.
            /// </summary>
            public int frequency { get { return Get<int>("frequency"); } set { this["frequency"] = value; } }
        }

        /// <summary>
        /// Antenna data per device and tuner: orientation is text, while direction and gain are
        /// doubles.
        /// </summary>
        public class antennasDataTable : TypedTable<antennasRow>
        {
            public antennasDataTable()
                : base("antennas", b => new antennasRow(b), "device_id", typeof(int), "tuner_id", typeof(int), "orientation", typeof(string), "direction", typeof(double), "gain", typeof(double))
            {
            }
        }

        public class antennasRow : TypedRow
        {
            internal antennasRow(DataRowBuilder b) : base(b)
            {
            }

            public int device_id { get { return Get<int>("device_id"); } set { this["device_id"] = value; } }
            public int tuner_id { get { return Get<int>("tuner_id"); } set { this["tuner_id"] = value; } }
            public string orientation { get { return Get<string>("orientation"); } set { this["orientation"] = value; } }
            public double direction { get { return Get<double>("direction"); } set { this["direction"] = value; } }
            public double gain { get { return Get<double>("gain"); } set { this["gain"] = value; } }
        }

        /// <summary>
        /// Named application profiles with double values for sensitivity, power and overlap, an
        /// orientation as text, and a builtin flag.
        /// </summary>
        public class applicationsDataTable : TypedTable<applicationsRow>
        {
            public applicationsDataTable()
                : base("applications", b => new applicationsRow(b), "name", typeof(string), "sensitivity", typeof(double), "power", typeof(double), "overlap", typeof(double), "orientation", typeof(string), "builtin", typeof(bool))
            {
            }
        }

        public class applicationsRow : TypedRow
        {
            internal applicationsRow(DataRowBuilder b) : base(b)
            {
            }

            public string name { get { return Get<string>("name"); } set { this["name"] = value; } }
            public double sensitivity { get { return Get<double>("sensitivity"); } set { this["sensitivity"] = value; } }
            public double power { get { return Get<double>("power"); } set { this["power"] = value; } }
            public double overlap { get { return Get<double>("overlap"); } set { this["overlap"] = value; } }
            public string orientation { get { return Get<string>("orientation"); } set { this["orientation"] = value; } }
            /// <summary>
            /// This column is typed bool, unlike is_support in tuners, which is typed int.
            /// </summary>
            public bool builtin { get { return Get<bool>("builtin"); } set { this["builtin"] = value; } }
        }

        /// <summary>
        /// Markers hold an int identification, a double position and a colour stored as a string.
        /// </summary>
        public class markerDataTable : TypedTable<markerRow>
        {
            public markerDataTable()
                : base("marker", b => new markerRow(b), "identification", typeof(int), "position", typeof(double), "color", typeof(string))
            {
            }
        }

        public class markerRow : TypedRow
        {
            internal markerRow(DataRowBuilder b) : base(b)
            {
            }

            public int identification { get { return Get<int>("identification"); } set { this["identification"] = value; } }
            public double position { get { return Get<double>("position"); } set { this["position"] = value; } }
            public string color { get { return Get<string>("color"); } set { this["color"] = value; } }
        }
    }
}
