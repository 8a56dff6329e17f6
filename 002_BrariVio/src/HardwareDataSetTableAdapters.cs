/*
 * Loads the hardware catalogue tables of a SQL Server Compact database into HardwareDataSet tables
 * and writes the applications table. Every query goes through TableAdapterBase: a subclass
 * supplies a SQL string and its values, FillBy or GetBy loads the rows into a DataTable, and
 * Execute runs inserts, updates and deletes. Each call opens its own connection from the
 * ConfigConnectionString setting and disposes it before returning, so no connection is held
 * between calls. The only state an adapter keeps is its ClearBeforeFill flag.
 */
using System.Data;
using System.Data.SqlServerCe;

namespace BrariVio.HardwareDataSetTableAdapters
{
    // Runs the adapters' SQL on the hardware database; values are passed as @p0, @p1, ... in order.
    public class TableAdapterBase
    {
        /// <summary>
        /// True by default, so FillBy empties the target table and a repeated Fill replaces its
        /// rows; when false, the rows already in the table are left in place before the query's
        /// rows are loaded.
        /// </summary>
        private bool clearBeforeFill = true;

        public bool ClearBeforeFill
        {
            get { return clearBeforeFill; }
            set { clearBeforeFill = value; }
        }

        /// <summary>
        /// A parameter name comes only from the value's position in the array, and AddWithValue
        /// takes its type from the value's runtime type. A placeholder in the SQL with no matching
        /// value gets no parameter. The command runs on the caller's open connection, and the
        /// caller disposes it.
        /// </summary>
        private static SqlCeCommand Command(SqlCeConnection connection, string sql, object[] values)
        {
            SqlCeCommand command = new SqlCeCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }

        /// <summary>
        /// Returns the row count that SqlCeDataAdapter.Fill reports. The connection lives only for
        /// this call.
        /// </summary>
        protected int FillBy(DataTable table, string sql, params object[] values)
        {
            if (clearBeforeFill)
            {
                table.Clear();
            }
            using (SqlCeConnection connection = new SqlCeConnection(Properties.Settings.Default.ConfigConnectionString))
            {
                connection.Open();
                using (SqlCeCommand command = Command(connection, sql, values))
                {
                    return new SqlCeDataAdapter(command).Fill(table);
                }
            }
        }

        /// <summary>
        /// The table is always new, so ClearBeforeFill has no effect here; the row count from
        /// FillBy is dropped and the caller gets only the table.
        /// </summary>
        protected T GetBy<T>(string sql, params object[] values) where T : DataTable, new()
        {
            T table = new T();
            FillBy(table, sql, values);
            return table;
        }

        /// <summary>
        /// Returns ExecuteNonQuery's count of affected rows; for example, Delete returns 0 when no
        /// application has that name.
        /// </summary>
        protected int Execute(string sql, params object[] values)
        {
            using (SqlCeConnection connection = new SqlCeConnection(Properties.Settings.Default.ConfigConnectionString))
            {
                connection.Open();
                using (SqlCeCommand command = Command(connection, sql, values))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }
    }

    public class materialsTableAdapter : TableAdapterBase
    {
        public int Fill(HardwareDataSet.materialsDataTable dataTable)
        {
            return FillBy(dataTable, "SELECT material_name, attenuation FROM materials ORDER BY rowid");
        }
    }

    public class devicesTableAdapter : TableAdapterBase
    {
        public int Fill(HardwareDataSet.devicesDataTable dataTable)
        {
            return FillBy(dataTable, "SELECT device_id, product_id, name, picture FROM devices ORDER BY device_id");
        }
    }

    public class radiosTableAdapter : TableAdapterBase
    {
        public int Fill(HardwareDataSet.radiosDataTable dataTable)
        {
            return FillBy(dataTable, "SELECT device_id, radio FROM radios ORDER BY device_id, radio");
        }
    }

    public class tunersTableAdapter : TableAdapterBase
    {
        public int Fill(HardwareDataSet.tunersDataTable dataTable)
        {
            return FillBy(dataTable, "SELECT product_id, sub_product_id, is_support, transmit_channel, frequency FROM tuners ORDER BY product_id, frequency");
        }
    }

    public class radio_tunersTableAdapter : TableAdapterBase
    {
        private const string Select = "SELECT device_id, radio, tuner_id, frequency FROM radio_tuners ";

        public int Fill(HardwareDataSet.radio_tunersDataTable dataTable)
        {
            return FillBy(dataTable, Select + "ORDER BY device_id, radio, tuner_id");
        }

        public int FillByDevice(HardwareDataSet.radio_tunersDataTable dataTable, int device_id)
        {
            // Only this device's rows are returned, ordered by radio and then by tuner.
            return FillBy(dataTable, Select + "WHERE device_id = @p0 ORDER BY radio, tuner_id", device_id);
        }

        public HardwareDataSet.radio_tunersDataTable GetDataByDeviceRadioTuner(int device_id, int radio_id, int tuner_id)
        {
            // The arguments must stay in the order device, radio, tuner to match @p0, @p1, @p2;
            // the table comes back empty when no row matches all three.
            return GetBy<HardwareDataSet.radio_tunersDataTable>(Select + "WHERE device_id = @p0 AND radio = @p1 AND tuner_id = @p2", device_id, radio_id, tuner_id);
        }
    }

    public class antennasTableAdapter : TableAdapterBase
    {
        private const string Select = "SELECT device_id, tuner_id, orientation, direction, gain FROM antennas ";

        public int Fill(HardwareDataSet.antennasDataTable dataTable)
        {
            return FillBy(dataTable, Select + "ORDER BY device_id, tuner_id, orientation, direction");
        }

        public HardwareDataSet.antennasDataTable GetDataByDeviceTunnerOrientation(int device_id, int tuner_id, string orientation)
        {
            // orientation is bound as a string, and the matching rows come back sorted by
            // direction.
            return GetBy<HardwareDataSet.antennasDataTable>(Select + "WHERE device_id = @p0 AND tuner_id = @p1 AND orientation = @p2 ORDER BY direction", device_id, tuner_id, orientation);
        }
    }

    public class applicationsTableAdapter : TableAdapterBase
    {
        public int Fill(HardwareDataSet.applicationsDataTable dataTable)
        {
            return FillBy(dataTable, "SELECT name, sensitivity, power, overlap, orientation, builtin FROM applications ORDER BY rowid");
        }

        public int Insert(string name, double sensitivity, double power, double overlap, string orientation, bool builtin)
        {
            return Execute("INSERT INTO applications (name, sensitivity, power, overlap, orientation, builtin) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                name, sensitivity, power, overlap, orientation, builtin);
        }

        public int Delete(string name)
        {
            return Execute("DELETE FROM applications WHERE name = @p0", name);
        }

        public int UpdateQuery(string name, double sensitivity, double power, double overlap, string orientation, bool builtin, string original_name)
        {
            return Execute("UPDATE applications SET name = @p0, sensitivity = @p1, power = @p2, overlap = @p3, orientation = @p4, builtin = @p5 WHERE name = @p6",
                name, sensitivity, power, overlap, orientation, builtin, original_name);
        }
    }

    public class markerTableAdapter : TableAdapterBase
    {
        private const string Select = "SELECT identification, position, color FROM marker ";

        public HardwareDataSet.markerDataTable GetData()
        {
            return GetBy<HardwareDataSet.markerDataTable>(Select + "ORDER BY identification, rowid");
        }

        /// <summary>
        /// gradient_id is compared with the identification column, and the markers keep their rowid
        /// order.
        /// </summary>
        public HardwareDataSet.markerDataTable GetDataByGradientId(int gradient_id)
        {
            return GetBy<HardwareDataSet.markerDataTable>(Select + "WHERE identification = @p0 ORDER BY rowid", gradient_id);
        }
    }
}
