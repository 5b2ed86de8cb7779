using System.Runtime.Serialization;

namespace BMS.DataContracts
{
    /// <summary>
    /// The kind of configuration: a user's profile, the default profile, the application's
    /// configuration or the default application configuration.
    /// </summary>
    [DataContract]
    public enum ConfigType
    {
        /// <summary>A user's profile.</summary>
        [EnumMember]
        User,
        /// <summary>The default user profile.</summary>
        [EnumMember]
        UserDefault,
        /// <summary>The application configuration.</summary>
        [EnumMember]
        AppUser,
        /// <summary>The default application configuration.</summary>
        [EnumMember]
        AppDefault
    }
}
