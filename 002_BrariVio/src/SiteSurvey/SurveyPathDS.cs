/*
 * Holds survey scan samples in one typed table, AccessPoint. The constructor creates the table,
 * adds it to the data set and keeps a typed reference to it. Each row records a position, the MAC
 * address, the signal strength, the frequency, the channel, the SSID and a landmark flag. The
 * columns come from name/type pairs handed to TypedTable, and row properties read an empty field
 * as 0, false or null.
 */
using System.Data;

namespace BrariVio.SiteSurvey
{
    // Scan samples of the survey paths, written and read as XML by ScanCache.
    public class SurveyPathDS : TypedDataSet
    {
        public SurveyPathDS()
        {
            // DataSetName becomes the root element name in this data set's XML.
            this.DataSetName = "SurveyPathDS";
            this.Tables.Add(this.AccessPoint = new AccessPointDataTable());
        }

        public AccessPointDataTable AccessPoint { get; private set; }

        public class AccessPointDataTable : TypedTable<AccessPointRow>
        {
            public AccessPointDataTable()
                : base("AccessPoint", b => new AccessPointRow(b), "Id", typeof(int), "LocX", typeof(int), "LocY", typeof(int), "MacAddress", typeof(string), "RSSI", typeof(int), "CenterFrequency", typeof(int), "Channel", typeof(int), "SSID", typeof(string), "IsLandMark", typeof(bool))
            {
            }

            /// <summary>
            /// NewRow returns a detached row built by the table's factory, so the cast holds. The
            /// row still has to be added to Rows to be kept.
            /// </summary>
            public AccessPointRow NewAccessPointRow()
            {
                return (AccessPointRow)this.NewRow();
            }
        }

        public class AccessPointRow : TypedRow
        {
            internal AccessPointRow(DataRowBuilder b) : base(b)
            {
            }

            /// <summary>
            /// The names given to Get and to the indexer must match the table's column names
            /// exactly; a misspelt name throws ArgumentException on access.
            /// </summary>
            public int Id { get { return Get<int>("Id"); } set { this["Id"] = value; } }
            public int LocX { get { return Get<int>("LocX"); } set { this["LocX"] = value; } }
            public int LocY { get { return Get<int>("LocY"); } set { this["LocY"] = value; } }
            public string MacAddress { get { return Get<string>("MacAddress"); } set { this["MacAddress"] = value; } }
            public int RSSI { get { return Get<int>("RSSI"); } set { this["RSSI"] = value; } }
            public int CenterFrequency { get { return Get<int>("CenterFrequency"); } set { this["CenterFrequency"] = value; } }
            public int Channel { get { return Get<int>("Channel"); } set { this["Channel"] = value; } }
            public string SSID { get { return Get<string>("SSID"); } set { this["SSID"] = value; } }
            public bool IsLandMark { get { return Get<bool>("IsLandMark"); } set { this["IsLandMark"] = value; } }
        }
    }
}

namespace BrariVio.SiteSurvey.SurveyPathDSTableAdapters
{
}
