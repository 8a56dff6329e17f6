/*
 * Builds an in-memory DataSet with three tables: zalnofens, wtp_devices and a Throughput table
 * added by name with no columns. The two typed tables pass TypedTable their name, a row factory
 * and name/type column pairs in order. Their rows are TypedRow subclasses whose properties read
 * with Get<T> and write through the row indexer.
 */
using System;
using System.Data;

namespace BrariVio.RTHeatMap
{
    // Controllers (ZalnoFens) and the access points they report; kept in memory and saved with the project.
    public class ZalnoFenDS : TypedDataSet
    {
        public ZalnoFenDS()
        {
            this.DataSetName = "ZalnoFenDS";
            // The tables are created in the constructor, so both properties are set once the
            // object exists.
            this.Tables.Add(this.zalnofens = new zalnofensDataTable());
            this.Tables.Add(this.wtp_devices = new wtp_devicesDataTable());
            this.Tables.Add("Throughput");
        }

        public zalnofensDataTable zalnofens { get; private set; }
        public wtp_devicesDataTable wtp_devices { get; private set; }

        public class zalnofensDataTable : TypedTable<zalnofensRow>
        {
            /// <summary>
            /// Columns follow the name/type pairs in order: fgt_id, name, ip_addr, user, password.
            /// </summary>
            public zalnofensDataTable()
                : base("zalnofens", b => new zalnofensRow(b), "fgt_id", typeof(int), "name", typeof(string), "ip_addr", typeof(string), "user", typeof(string), "password", typeof(string))
            {
                // fgt_id numbers new rows 1, 2, 3… whenever they are added without an id.
                this.Columns["fgt_id"].AutoIncrement = true;
                this.Columns["fgt_id"].AutoIncrementSeed = 1;
            }

            public zalnofensRow AddzalnofensRow(string name, string ip_addr, string user, string password)
            {
                // Passes null for fgt_id so AutoIncrement assigns it; the other values follow the
                // column order.
                return (zalnofensRow)this.Rows.Add(null, name, ip_addr, user, password);
            }
        }

        public class zalnofensRow : TypedRow
        {
            internal zalnofensRow(DataRowBuilder b) : base(b)
            {
            }

            public int fgt_id { get { return Get<int>("fgt_id"); } set { this["fgt_id"] = value; } }
            public string name { get { return Get<string>("name"); } set { this["name"] = value; } }
            public string ip_addr { get { return Get<string>("ip_addr"); } set { this["ip_addr"] = value; } }
            public string user { get { return Get<string>("user"); } set { this["user"] = value; } }
            public string password { get { return Get<string>("password"); } set { this["password"] = value; } }
        }

        public class wtp_devicesDataTable : TypedTable<wtp_devicesRow>
        {
            public wtp_devicesDataTable()
                : base("wtp_devices", b => new wtp_devicesRow(b), "wtp_id", typeof(string), "fgt_id", typeof(int), "name", typeof(string), "last_update", typeof(DateTime), "radio1_tx_power", typeof(int), "radio1_channel", typeof(int), "radio1_clients", typeof(int), "radio2_tx_power", typeof(int), "radio2_channel", typeof(int), "radio2_clients", typeof(int))
            {
                // Index 4 onwards covers the six radio columns, which default to 0. wtp_id,
                // fgt_id, name and last_update get no default.
                for (int i = 4; i < this.Columns.Count; i++)
                {
                    this.Columns[i].DefaultValue = 0;
                }
            }

            public void Addwtp_devicesRow(wtp_devicesRow row)
            {
                // The row must come from this table's NewRow, because DataTable.Rows.Add rejects a
                // row that belongs to another table.
                this.Rows.Add(row);
            }
        }

        public class wtp_devicesRow : TypedRow
        {
            internal wtp_devicesRow(DataRowBuilder b) : base(b)
            {
            }

            public string wtp_id { get { return Get<string>("wtp_id"); } set { this["wtp_id"] = value; } }
            public int fgt_id { get { return Get<int>("fgt_id"); } set { this["fgt_id"] = value; } }
            public string name { get { return Get<string>("name"); } set { this["name"] = value; } }
            public DateTime last_update { get { return Get<DateTime>("last_update"); } set { this["last_update"] = value; } }
            public int radio1_tx_power { get { return Get<int>("radio1_tx_power"); } set { this["radio1_tx_power"] = value; } }
            public int radio1_channel { get { return Get<int>("radio1_channel"); } set { this["radio1_channel"] = value; } }
            public int radio1_clients { get { return Get<int>("radio1_clients"); } set { this["radio1_clients"] = value; } }
            public int radio2_tx_power { get { return Get<int>("radio2_tx_power"); } set { this["radio2_tx_power"] = value; } }
            public int radio2_channel { get { return Get<int>("radio2_channel"); } set { this["radio2_channel"] = value; } }
            public int radio2_clients { get { return Get<int>("radio2_clients"); } set { this["radio2_clients"] = value; } }
        }
    }
}
