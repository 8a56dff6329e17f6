/*
 * Defines two typed report tables on top of TypedTable and TypedRow. The first has one row per
 * device, with its text details and an image as bytes. The second has a summary row with a title,
 * a description, a picture and a colour-scale picture as bytes. Each table hands its name, a row
 * factory and name/type column pairs to TypedTable, which adds the columns in that order and
 * builds rows through the factory. Row properties read through Get, so an empty field gives null
 * for every column here.
 */
using System.Data;

namespace BrariVio.Reports
{
    // Row types the floor report fills for its report designs.
    public class ReportDataSet : TypedDataSet
    {
        public class DeviceDetailDataTableDataTable : TypedTable<DeviceDetailDataTableRow>
        {
            /// <summary>
            /// Column pairs must alternate a name and then a type. TypedTable casts each even entry
            /// to string and the next entry to Type, so a swapped pair or an odd count throws
            /// during construction.
            /// </summary>
            public DeviceDetailDataTableDataTable()
                : base("DeviceDetailDataTable", b => new DeviceDetailDataTableRow(b), "name", typeof(string), "device", typeof(string), "orientation", typeof(string), "direction", typeof(string), "radio1", typeof(string), "radio2", typeof(string), "txPower", typeof(string), "imageBA", typeof(byte[]))
            {
            }
        }

        public class DeviceDetailDataTableRow : TypedRow
        {
            /// <summary>
            /// Rows are created only by the factory lambda passed to the table. NewRowFromBuilder
            /// hands it the builder, so rows come from the table's NewRow.
            /// </summary>
            internal DeviceDetailDataTableRow(DataRowBuilder b) : base(b)
            {
            }

            public string name { get { return Get<string>("name"); } set { this["name"] = value; } }
            public string device { get { return Get<string>("device"); } set { this["device"] = value; } }
            public string orientation { get { return Get<string>("orientation"); } set { this["orientation"] = value; } }
            public string direction { get { return Get<string>("direction"); } set { this["direction"] = value; } }
            public string radio1 { get { return Get<string>("radio1"); } set { this["radio1"] = value; } }
            public string radio2 { get { return Get<string>("radio2"); } set { this["radio2"] = value; } }
            public string txPower { get { return Get<string>("txPower"); } set { this["txPower"] = value; } }
            public byte[] imageBA { get { return Get<byte[]>("imageBA"); } set { this["imageBA"] = value; } }
        }

        /// <summary>
        /// This table is built the same way, with four columns; the two picture columns are stored
        /// as byte arrays.
        /// </summary>
        public class SummaryReportDataTableDataTable : TypedTable<SummaryReportDataTableRow>
        {
            public SummaryReportDataTableDataTable()
                : base("SummaryReportDataTable", b => new SummaryReportDataTableRow(b), "title", typeof(string), "description", typeof(string), "image", typeof(byte[]), "colorscale", typeof(byte[]))
            {
            }
        }

        public class SummaryReportDataTableRow : TypedRow
        {
            internal SummaryReportDataTableRow(DataRowBuilder b) : base(b)
            {
            }

            /// <summary>
            /// The names given to Get and to the indexer must match the constructor's column names
            /// exactly; a misspelt name throws ArgumentException on access.
            /// </summary>
            public string title { get { return Get<string>("title"); } set { this["title"] = value; } }
            public string description { get { return Get<string>("description"); } set { this["description"] = value; } }
            public byte[] image { get { return Get<byte[]>("image"); } set { this["image"] = value; } }
            public byte[] colorscale { get { return Get<byte[]>("colorscale"); } set { this["colorscale"] = value; } }
        }
    }
}

namespace BrariVio.Reports.ReportDataSetTableAdapters
{
}
