using System.Data;
using System.Linq;
using ePractice.MiddleTier;

namespace BMS.MT
{
    /// <summary>
    /// A set of configuration rows, read from the store and saved back to it.
    /// </summary>
    public class MasterConfigBO
    {
        readonly EntityCollection<ConfigBO> configList = new EntityCollection<ConfigBO>();

        /// <summary>
        /// The rows.
        /// </summary>
        public IEntityCollection<ConfigBO> ConfigList
        {
            get { return configList; }
        }

        /// <summary>
        /// Reads the rows that the parameters select.
        /// </summary>
        internal static MasterConfigBO Read(ConfigurationParPO parameters)
        {
            MasterConfigBO entity = new MasterConfigBO();
            lock (DataStore.SyncRoot)
            {
                foreach (DataRow row in Table.Rows)
                {
                    ConfigBO config = new ConfigBO();
                    config.Read(row);
                    if (parameters.Selects(config))
                    {
                        entity.configList.Add(config);
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// Writes the added and changed rows to the store and deletes the rows removed from the list.
        /// </summary>
        public void Save()
        {
            lock (DataStore.SyncRoot)
            {
                foreach (ConfigBO removed in configList.Removed.Where(config => config.Row != null))
                {
                    removed.Row.Delete();
                }
                configList.Removed.Clear();
                foreach (ConfigBO config in configList)
                {
                    if (config.Row == null)
                    {
                        config.Row = Table.Rows.Add();
                    }
                    config.Write();
                }
                DataStore.Save();
            }
        }

        /// <summary>
        /// Deletes all the rows from the store.
        /// </summary>
        public void Delete()
        {
            lock (DataStore.SyncRoot)
            {
                foreach (ConfigBO config in configList.Concat(configList.Removed).Where(config => config.Row != null))
                {
                    config.Row.Delete();
                }
                DataStore.Save();
            }
        }

        static DataTable Table
        {
            get { return DataStore.Table(ConfigBO.TableName, ConfigBO.Columns); }
        }
    }
}
