using ePractice.MiddleTier;

namespace BMS.MT
{
    /// <summary>
    /// Reads and creates the configuration entities.
    /// </summary>
    class MasterConfigManager : IEntityManager
    {
        /// <summary>
        /// The parameters, with no values set.
        /// </summary>
        public object Parameters { get; } = new ConfigurationParPO();

        /// <summary>
        /// Reads the configuration rows that the ConfigurationParPO selects.
        /// </summary>
        public object GetEntity(object parameters)
        {
            return MasterConfigBO.Read((ConfigurationParPO)parameters);
        }

        /// <summary>
        /// Creates an empty configuration entity.
        /// </summary>
        public object CreateNew()
        {
            return new MasterConfigBO();
        }
    }
}
