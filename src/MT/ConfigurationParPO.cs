namespace BMS.MT
{
    /// <summary>
    /// The parameters that select configuration rows.
    /// </summary>
    public class ConfigurationParPO
    {
        /// <summary>
        /// The user whose rows are selected: ALL for every user, null or empty for the rows of no user.
        /// </summary>
        public Field<string> USER_NAME { get; } = new Field<string>();

        /// <summary>
        /// The name of the ConfigType of the rows.
        /// </summary>
        public Field<string> CONFIG_TYPE { get; } = new Field<string>();

        /// <summary>
        /// The domain of the rows.
        /// </summary>
        public Field<string> DOMAIN_ID { get; } = new Field<string>();

        /// <summary>
        /// The section of the rows; every section when not set.
        /// </summary>
        public Field<string> SECTION { get; } = new Field<string>();

        /// <summary>
        /// Whether the parameters select a row.
        /// </summary>
        internal bool Selects(ConfigBO config)
        {
            return config.CONFIG_TYPE.Value == CONFIG_TYPE.Value
                && config.DOMAIN_ID.Value == DOMAIN_ID.Value
                && (USER_NAME.Value == "ALL" || config.USER_NAME.Value == (USER_NAME.Value ?? string.Empty))
                && (SECTION.Value == null || config.SECTION.Value == SECTION.Value);
        }
    }
}
