// Stand-in for the database server behind the ePractice middle tier: tables of text columns in a
// System.Data DataSet, kept in the XML file that the DataStoreFile setting names.
using System.Configuration;
using System.Data;
using System.IO;

namespace ePractice.MiddleTier
{
    /// <summary>
    /// Holds the tables, reads them from the store file at first use and writes them back on each save.
    /// A store file that does not exist yet gives an empty store.
    /// </summary>
    public static class DataStore
    {
        static DataSet data;
        static string loadedFile;

        /// <summary>
        /// The lock that callers hold while they read or change the tables.
        /// </summary>
        public static readonly object SyncRoot = new object();

        /// <summary>
        /// The store file; the DataStoreFile setting unless set. A new name is read at the next use.
        /// </summary>
        public static string FileName { get; set; } = ConfigurationManager.AppSettings["DataStoreFile"];

        /// <summary>
        /// The named table, created with the given text columns when the store has none.
        /// </summary>
        public static DataTable Table(string name, string[] columns)
        {
            if (data == null || loadedFile != FileName)
            {
                data = new DataSet("Store");
                if (File.Exists(FileName))
                {
                    data.ReadXml(FileName, XmlReadMode.ReadSchema);
                }
                loadedFile = FileName;
            }
            if (!data.Tables.Contains(name))
            {
                DataTable table = data.Tables.Add(name);
                foreach (string column in columns)
                {
                    table.Columns.Add(column, typeof(string));
                }
            }
            return data.Tables[name];
        }

        /// <summary>
        /// Accepts the changes made to the tables and writes them to the store file.
        /// </summary>
        public static void Save()
        {
            data.AcceptChanges();
            data.WriteXml(FileName, XmlWriteMode.WriteSchema);
        }
    }
}
