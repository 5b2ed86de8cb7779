using System.Runtime.Serialization;

namespace BMS.DataContracts
{
    /// <summary>
    /// A coded value: the code, the code system it comes from and its display name.
    /// </summary>
    [DataContract]
    public class Concept
    {
        /// <summary>
        /// The code.
        /// </summary>
        [DataMember]
        public string code { get; set; }

        /// <summary>
        /// The identifier of the code system.
        /// </summary>
        [DataMember]
        public string codeSystem { get; set; }

        /// <summary>
        /// The name of the code system.
        /// </summary>
        [DataMember]
        public string codeSystemName { get; set; }

        /// <summary>
        /// The text shown for the code.
        /// </summary>
        [DataMember]
        public string displayName { get; set; }
    }
}
