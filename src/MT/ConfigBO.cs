using System;
using System.Data;

namespace BMS.MT
{
    /// <summary>
    /// One configuration row: a setting in a section of a user's or the application's configuration.
    /// </summary>
    public class ConfigBO
    {
        /// <summary>
        /// The store table that holds the rows.
        /// </summary>
        internal const string TableName = "CONFIG";

        /// <summary>
        /// The store table's columns, in the order of the fields.
        /// </summary>
        internal static readonly string[] Columns = { "USER_NAME", "DOMAIN_ID", "CONFIG_TYPE", "SECTION", "CONFIG_KEY", "CONFIG_VALUE" };

        readonly Field<string>[] fields;

        /// <summary>
        /// Creates a row with no values.
        /// </summary>
        public ConfigBO()
        {
            fields = new[] { USER_NAME, DOMAIN_ID, CONFIG_TYPE, SECTION, CONFIG_KEY, CONFIG_VALUE };
        }

        /// <summary>
        /// The user the setting belongs to; empty for the defaults and the application.
        /// </summary>
        public Field<string> USER_NAME { get; } = new Field<string>();

        /// <summary>
        /// The domain of the user.
        /// </summary>
        public Field<string> DOMAIN_ID { get; } = new Field<string>();

        /// <summary>
        /// The name of the configuration's ConfigType.
        /// </summary>
        public Field<string> CONFIG_TYPE { get; } = new Field<string>();

        /// <summary>
        /// The section the setting is in.
        /// </summary>
        public Field<string> SECTION { get; } = new Field<string>();

        /// <summary>
        /// The setting's key.
        /// </summary>
        public Field<string> CONFIG_KEY { get; } = new Field<string>();

        /// <summary>
        /// The setting's value.
        /// </summary>
        public Field<string> CONFIG_VALUE { get; } = new Field<string>();

        /// <summary>
        /// The store row of the setting; null until the row is saved.
        /// </summary>
        internal DataRow Row { get; set; }

        /// <summary>
        /// Reads the fields from a store row.
        /// </summary>
        internal void Read(DataRow row)
        {
            Row = row;
            for (int index = 0; index < Columns.Length; index++)
            {
                fields[index].Value = row[Columns[index]] as string;
            }
        }

        /// <summary>
        /// Writes the fields to the store row.
        /// </summary>
        internal void Write()
        {
            for (int index = 0; index < Columns.Length; index++)
            {
                Row[Columns[index]] = (object)fields[index].Value ?? DBNull.Value;
            }
        }
    }
}
