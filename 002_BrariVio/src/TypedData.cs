using System;
using System.Data;

namespace BrariVio
{
    // Base of the hand-written typed data sets: keeps the schema serialization mode the designers set.
    public class TypedDataSet : DataSet
    {
        private SchemaSerializationMode schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

        public override SchemaSerializationMode SchemaSerializationMode
        {
            get { return schemaSerializationMode; }
            set { schemaSerializationMode = value; }
        }
    }

    // Base of the hand-written typed tables: columns given as name/type pairs, typed rows, typed indexer.
    public class TypedTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
    {
        private readonly Func<DataRowBuilder, TRow> create;

        protected TypedTable(string name, Func<DataRowBuilder, TRow> create, params object[] columns)
        {
            this.TableName = name;
            this.create = create;
            for (int i = 0; i < columns.Length; i += 2)
            {
                this.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
        }

        public int Count
        {
            get { return this.Rows.Count; }
        }

        public TRow this[int index]
        {
            get { return (TRow)this.Rows[index]; }
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return create(builder);
        }
    }

    // Base of the typed rows: an empty (DBNull) field reads as the type's default.
    public class TypedRow : DataRow
    {
        protected TypedRow(DataRowBuilder builder) : base(builder)
        {
        }

        protected T Get<T>(string column)
        {
            object v = this[column];
            return v is DBNull ? default(T) : (T)v;
        }
    }
}
