using System.Runtime.Serialization;

namespace BMS.FaultContracts
{
    /// <summary>
    /// Fault detail sent when a profile or the default configuration it falls back to is not found.
    /// </summary>
    [DataContract]
    public class DefaultConfigException
    {
        /// <summary>
        /// The user whose configuration was asked for; empty for the defaults.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// The error message.
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
