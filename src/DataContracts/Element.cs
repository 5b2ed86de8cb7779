using System.Runtime.Serialization;

namespace BMS.DataContracts
{
    /// <summary>
    /// One configuration setting: a key and its value.
    /// </summary>
    [DataContract]
    public class Element
    {
        /// <summary>
        /// The setting's key.
        /// </summary>
        [DataMember]
        public string Key { get; set; }

        /// <summary>
        /// The setting's value.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
