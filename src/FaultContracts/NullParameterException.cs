using System.Runtime.Serialization;
using BMS.Utils;

namespace BMS.FaultContracts
{
    /// <summary>
    /// Fault detail sent when a required parameter is null or empty.
    /// </summary>
    [DataContract]
    public class NullParameterException
    {
        /// <summary>
        /// The name of the missing parameter.
        /// </summary>
        [DataMember]
        public string ParameterName { get; set; }

        /// <summary>
        /// The kind of operation that was called.
        /// </summary>
        [DataMember]
        public MethodType MethodType { get; set; }

        /// <summary>
        /// The error message.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
