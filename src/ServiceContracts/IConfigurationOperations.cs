using System.Collections.Generic;
using System.ServiceModel;
using BMS.DataContracts;
using BMS.FaultContracts;

namespace BMS.ServiceContracts
{
    /// <summary>
    /// Reads, saves and resets user profiles and the application configuration.
    /// </summary>
    [ServiceContract]
    public interface IConfigurationOperations
    {
        /// <summary>
        /// Retrieves the user's profile, or the default profile when the user has none.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        [FaultContract(typeof(DefaultConfigException))]
        Configuration GetUserProfile(string userName, string domainId);

        /// <summary>
        /// Retrieves the default user profile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        [FaultContract(typeof(DefaultConfigException))]
        Configuration GetDefaultProfile(string domainId);

        /// <summary>
        /// Retrieves the profiles of all users of the domain.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        [FaultContract(typeof(DefaultConfigException))]
        List<Configuration> GetUserProfiles(string domainId);

        /// <summary>
        /// Retrieves the application configuration of a section.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        Configuration GetApplicationConfiguration(string domainId, string parentSection, string childSection);

        /// <summary>
        /// Retrieves the default application configuration.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        [FaultContract(typeof(DefaultConfigException))]
        Configuration GetDefaultApplicationConfiguration(string domainId);

        /// <summary>
        /// Retrieves the application configuration of each of the given sections.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        Dictionary<string, Configuration> GetApplicationConfigurationForHomePage(string domainId, List<string> configKeys);

        /// <summary>
        /// Saves a user profile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        void SetUserProfile(Configuration config);

        /// <summary>
        /// Saves the application configuration of a section.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        void SetApplicationConfiguration(Configuration config, string parentSection, string childSection);

        /// <summary>
        /// Resets the user's profile to the default profile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        [FaultContract(typeof(DefaultConfigException))]
        Configuration ResetUserProfile(string userName, string domainId);

        /// <summary>
        /// Resets the application configuration to the default.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(NullParameterException))]
        [FaultContract(typeof(DefaultConfigException))]
        Configuration ResetApplicationConfiguration(string domainId);
    }
}
