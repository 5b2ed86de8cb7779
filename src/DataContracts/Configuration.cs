using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BMS.DataContracts
{
    /// <summary>
    /// A user's or the application's configuration, with its settings grouped into named sections.
    /// </summary>
    [DataContract]
    public class Configuration
    {
        /// <summary>
        /// The kind of configuration.
        /// </summary>
        [DataMember]
        public ConfigType ConfigType { get; set; }

        /// <summary>
        /// The domain of the user.
        /// </summary>
        [DataMember]
        public string Domain { get; set; }

        /// <summary>
        /// The user the configuration belongs to; empty for the defaults and the application.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// The settings by section name.
        /// </summary>
        [DataMember]
        public Dictionary<string, List<Element>> SectionList { get; set; }
    }
}
