using System.Runtime.Serialization;

namespace BMS.Utils
{
    /// <summary>
    /// The kind of operation that a fault was raised in.
    /// </summary>
    [DataContract]
    public enum MethodType
    {
        /// <summary>A read.</summary>
        [EnumMember]
        Get,
        /// <summary>A save.</summary>
        [EnumMember]
        Set,
        /// <summary>A reset to the defaults.</summary>
        [EnumMember]
        Reset
    }
}
