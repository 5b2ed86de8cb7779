using System.Runtime.Serialization;

namespace BMS.DataContracts
{
    /// <summary>
    /// Identifies a record: the domain it belongs to and its key there.
    /// </summary>
    [DataContract]
    public class Identifier
    {
        /// <summary>
        /// The domain of the identifier.
        /// </summary>
        [DataMember]
        public string root { get; set; }

        /// <summary>
        /// The key within the domain.
        /// </summary>
        [DataMember]
        public string extension { get; set; }
    }
}
