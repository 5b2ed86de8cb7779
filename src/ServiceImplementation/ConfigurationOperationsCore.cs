/*
 * Serves user profiles and application settings over WCF. Rows are read and written through a
 * middle-tier entity manager, and application settings are also kept in a process-wide cache. The
 * user-profile and application-setting reads try the specific type first (User or AppUser). If
 * that is empty they fall back to the matching default type (UserDefault or AppDefault), then
 * translate the row set into a Configuration. Writes go through SaveConfiguration, which
 * invalidates the cache, merges the incoming sections into the stored rows, saves, and re-caches
 * AppUser settings saved under a named section. The cache is a static two-level dictionary keyed
 * "domain|parentSection" and then by section name, shared by every session and guarded by one
 * reader/writer lock; both reset operations flush it before rebuilding from defaults.
 */
using System;
using System.ServiceModel;
using BMS.ServiceContracts;
using BMS.FaultContracts;
using System.Collections.Generic;
using MinoTia.Tracing;
using BMS.DataContracts;

using System.Linq;

using System.Data;
using BMS.MT;
using System.Data.Common;
using BMS.ServiceImplementation.Utils;
using ePractice.MiddleTier;


namespace BMS.ServiceImplementation
{
    /// <summary>
    /// InstanceContextMode PerSession with ConcurrencyMode Multiple lets several threads enter one
    /// instance at once, and the static cache is shared by every instance in the process; the class
    /// holds no instance fields, so the cache and its lock are the only shared state.
    /// </summary>
    [ErrorHandler]
    [ServiceBehavior(UseSynchronizationContext = false, IgnoreExtensionDataObject = true, IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ConfigurationOperationsCore : IConfigurationOperations
    {
        /// <summary>
        /// Defines the lock used for
        /// reading from and writing
        /// to the cache dictionary.
        /// </summary>
        static readonly System.Threading.ReaderWriterLockSlim cacheLock = new System.Threading.ReaderWriterLockSlim(); 

        /// <summary>
        /// The cache for storing the application configuration, keyed by domain and parent section.
        /// </summary>
        static Dictionary<string, Dictionary<string, Configuration>> _applicationConfigurationCache = new Dictionary<string, Dictionary<string, Configuration>>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// The cache key of a parent section of a domain.
        /// </summary>
        static string CacheKey(string domainId, string parentSection)
        {
            // Builds the outer cache key. Example: domain "d1" and parent "Grid" give "d1|Grid";
            // because the outer dictionary ignores case, "D1|grid" names the same entry. A null
            // parent concatenates as empty, giving "d1|".
            return domainId + "|" + parentSection;
        }

       /// <summary>
        /// Clear the application configuration cache.
        /// </summary>
        static void FlushCache()
        {
            // Holds the write lock so no reader sees a half-cleared dictionary. Both reset methods
            // call this, and so does SaveConfiguration when no section is named, so any
            // section-less save drops the cached settings of every domain, not only the one being
            // saved.
            cacheLock.EnterWriteLock();

            try
            {
                if (_applicationConfigurationCache != null)
                {
                    _applicationConfigurationCache.Clear();
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Remove the application configuration cache.
        /// </summary>
        static void RemoveCache(string parentSection, string childSection)
        {
            // The parentSection argument is already a composite key; the caller in
            // SaveConfiguration passes CacheKey(domain, parentSection), not a bare section name.
            cacheLock.EnterWriteLock();

            try
            {
                if (_applicationConfigurationCache.ContainsKey(parentSection))
                {
                    // A named child drops only that inner entry and leaves the outer entry in
                    // place, even if it becomes empty; an empty child drops every section cached
                    // under the composite key.
                    if (!string.IsNullOrEmpty(childSection))
                    {
                        if (_applicationConfigurationCache[parentSection].ContainsKey(childSection))
                        {
                            _applicationConfigurationCache[parentSection].Remove(childSection);
                        }
                    }
                    else
                    {
                        _applicationConfigurationCache.Remove(parentSection);
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
        
        /// <summary>
        /// Add the application configuration to the cache.
        /// </summary>
        static void Cache(string parentSection, string childSection, Configuration configuration)
        {
            cacheLock.EnterWriteLock();

            try
            {
                // Add-or-replace: a repeated child key overwrites the older Configuration. A new
                // outer key gets its own inner table, which ignores case like the outer one, so
                // child lookups are case-insensitive too.
                if (_applicationConfigurationCache.ContainsKey(parentSection))
                {
                    if (_applicationConfigurationCache[parentSection].ContainsKey(childSection))
                    {
                        _applicationConfigurationCache[parentSection][childSection] = configuration;
                    }
                    else
                    {
                        _applicationConfigurationCache[parentSection].Add(childSection, configuration);
                    }
                }
                else
                {
                    Dictionary<string, Configuration> childTable = new Dictionary<string, Configuration>(StringComparer.InvariantCultureIgnoreCase);
                    childTable.Add(childSection, configuration);
                    _applicationConfigurationCache.Add(parentSection, childTable);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
        /// <summary>
        /// Retrieve the cached application configuration.
        /// </summary>
        static Configuration GetCachedConfiguration(string domainId, string parentSection, string childSection)
        {
            // Null stands for every kind of miss, including a busy lock, so the caller treats null
            // as "query the store". A hit with a child section returns the very Configuration
            // object held in the cache, not a copy; with no child section a merged object is built
            // instead.
            Configuration appConfig = null;

            // Without a parent section there is no composite key, so the cache is skipped and null
            // returned.
            if (!string.IsNullOrEmpty(parentSection))
            {
                parentSection = CacheKey(domainId, parentSection);
                // TryEnterReadLock(0) never waits. If a writer holds the lock or is queued for it,
                // the method reports a miss instead of blocking, so a read during a flush or save
                // falls through to a store query.
                if (cacheLock.TryEnterReadLock(0))
                {
                    try
                    {
                        // An unknown composite key is a miss.
                        if (!_applicationConfigurationCache.ContainsKey(parentSection))
                        {
                            return appConfig;
                        }
                        if (!string.IsNullOrEmpty(childSection))
                        {
                            // The inner lookup ignores case; a known parent with an unknown child
                            // is still a miss.
                            if (_applicationConfigurationCache[parentSection].ContainsKey(childSection))
                            {
                                return _applicationConfigurationCache[parentSection][childSection];
                            }
                            else
                            {
                                return appConfig;
                            }
                        }
                        else
                        {
                            // Merges every section cached under the key into one Configuration.
                            // ConfigType, Domain and UserName come from the first entry
                            // enumerated, and the Element lists are added by reference. Example:
                            // inner entries "A" and "B" yield one result whose SectionList holds A
                            // and B. Each inner entry stored by the instance Cache holds a single
                            // section named by its own inner key, so the keys added here are
                            // distinct.
                            foreach (var keyValue in _applicationConfigurationCache[parentSection])
                            {
                                if (appConfig == null)
                                {
                                    appConfig = new Configuration();
                                    appConfig.ConfigType = keyValue.Value.ConfigType;
                                    appConfig.Domain = keyValue.Value.Domain;
                                    appConfig.UserName = keyValue.Value.UserName;
                                    // The merged SectionList uses the default case-sensitive
                                    // comparer, unlike the cache's own tables.
                                    appConfig.SectionList = new Dictionary<string, List<Element>>();
                                }

                                foreach (var dict in keyValue.Value.SectionList)
                                {
                                    appConfig.SectionList.Add(dict.Key, dict.Value);
                                }
                            }
                            // If the outer key exists but its inner table is empty (RemoveCache
                            // can leave it so), appConfig stays null and the result is still a
                            // miss.
                            return appConfig;
                        }
                    }
                    finally
                    {
                        cacheLock.ExitReadLock();
                    }
                }
                else
                {
                    return appConfig;
                }
            }
            else
            {
                return appConfig;
            }
        }

        /// <summary>
        /// Retrieves the user profile configured for the specified user.
        /// </summary>
        /// <param name="userName">Identifies the user whose profile is to be retrieved.</param>
        /// <param name="domainId">Specifies the domain of the user.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public Configuration GetUserProfile(string userName, string domainId)
        {
            // tScheduled records the entry time; the finally block hands it with the exit time to
            // the tracer, so timing is logged even when a fault is thrown. The same pattern wraps
            // every method below.
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                // Only domainId is validated; a null or empty userName goes straight into the User
                // query as the USER_NAME filter.
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType = BMS.Utils.MethodType.Get
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                Configuration configuration = new Configuration();
                // The user's own rows are tried first. An empty result (null or no rows) falls
                // back to the domain's UserDefault rows, and only when both are empty is a
                // DefaultConfigException fault raised carrying the requested user name.
                MasterConfigBO configuations = GetConfigurationBOs(ConfigType.User, userName, domainId, string.Empty);         

                if (configuations == null || configuations.ConfigList.Count == 0)
                {
               
                    configuations = GetConfigurationBOs(ConfigType.UserDefault, string.Empty, domainId, string.Empty);
                    
                    if (configuations == null || configuations.ConfigList.Count == 0)
                    {
                        throw new FaultException<DefaultConfigException>(
                            new DefaultConfigException()
                            {
                                UserName = userName
                                ,
                                Message = Properties.Resources.ERR_DEFAULT_USER_PROFILE_NOT_FOUND
                            });
                    }
                    else
                    {
                        // The default profile is returned as read; nothing is stored for the user
                        // by this method.
                        Translators.TranslatorConfiguration.CopyTo(configuations, configuration);
                    }
                }
                else
                {
                    Translators.TranslatorConfiguration.CopyTo(configuations, configuration);
                }

                return configuration;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }

        /// <summary>
        /// Retrieves the default user profile.
        /// </summary>
        /// <param name="domainId">Specifies the domain of the user.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public Configuration GetDefaultProfile(string domainId)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType = BMS.Utils.MethodType.Get
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                Configuration configuration = new Configuration();
                // There is no user lookup here: the domain's UserDefault rows are the only source,
                // and their absence is a fault with an empty UserName.
                MasterConfigBO configuations = GetConfigurationBOs(ConfigType.UserDefault, string.Empty, domainId, string.Empty);

                if (configuations == null || configuations.ConfigList.Count == 0)
                {
                    throw new FaultException<DefaultConfigException>(
                        new DefaultConfigException()
                        {
                            UserName = string.Empty
                            ,
                            Message = Properties.Resources.ERR_DEFAULT_USER_PROFILE_NOT_FOUND
                        });
                }

                Translators.TranslatorConfiguration.CopyTo(configuations, configuration);
                return configuration;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }

        /// <summary>
        /// Returns the domain's User profiles as a list. When none are stored it returns a one-item
        /// list holding the domain default, and it faults when neither exists.
        /// </summary>
        public List<Configuration> GetUserProfiles(string domainId)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType = BMS.Utils.MethodType.Get
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                List<Configuration> configList = new List<Configuration>();
                // ToUpper on the literal still yields "ALL", which is passed as the USER_NAME
                // filter of the User query.
                MasterConfigBO configuations = GetConfigurationBOs(ConfigType.User, "ALL".ToUpper(), domainId, string.Empty);
                if (configuations == null || configuations.ConfigList.Count == 0)
                {
                    configuations = GetConfigurationBOs(ConfigType.UserDefault, string.Empty, domainId, string.Empty);

                    if (configuations == null || configuations.ConfigList.Count == 0)
                    {
                        throw new FaultException<DefaultConfigException>(
                            new DefaultConfigException()
                            {
                                UserName = string.Empty
                                ,
                                Message = Properties.Resources.ERR_DEFAULT_USER_PROFILE_NOT_FOUND
                            });
                    }
                    else
                    {
                        Configuration config = new Configuration();
                        Translators.TranslatorConfiguration.CopyTo(configuations, config);
                        configList.Add(config);
                    }                    
                }
                else
                {
                    // This CopyTo overload fills the list from the whole row set, whereas the
                    // fallback branch wraps a single translated default in the list.
                    Translators.TranslatorConfiguration.CopyTo(configuations, configList);
                }

                return configList;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }

        /// <summary>
        /// Retrieves the configured application setting based on the specified sections.
        /// </summary>
        /// <param name="domainId">Specifies the domain of the user.</param>
        /// <param name="parentSection">Identifies the parent element for the application setting that is to be retrieved.</param>
        /// <param name="childSection">Identifies the child element for the application setting that is to be retrieved.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public Configuration  GetApplicationConfiguration(string domainId, string parentSection, string childSection)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);

            try
            {
                // The domain is checked before the cache, so a missing domain faults even when
                // both sections are empty.
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType = BMS.Utils.MethodType.Get
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                // The effective section is the child when given, else the parent; it is both the
                // inner cache key and the store's SECTION filter. Example: parent "Grid" with no
                // child gives section "Grid", looked up at cache["d1|Grid"]["Grid"]; parent "P"
                // with child "C" looks up cache["d1|P"]["C"].
                string section = string.IsNullOrEmpty(childSection) ? parentSection : childSection;
                Configuration configuration = GetCachedConfiguration(domainId, parentSection, section);
                if (configuration == null)
                {
                    configuration = new Configuration();
                }
                else
                {
                    // On a hit the object held in the cache is returned directly, so the store is
                    // not queried again until that entry is removed or flushed.
                    return configuration;
                }

                // AppUser rows for the section come first; if there are none, AppDefault rows for
                // the same section are used. When both are empty the result stays a fresh,
                // untranslated Configuration and, unlike the profile reads, no fault is raised.
                MasterConfigBO configuations = GetConfigurationBOs(ConfigType.AppUser, string.Empty, domainId, section);
                if (configuations == null || configuations.ConfigList.Count == 0)
                {
                    configuations = GetConfigurationBOs(ConfigType.AppDefault, string.Empty, domainId, section);
                    if (configuations != null && configuations.ConfigList.Count > 0)
                    {
                        Translators.TranslatorConfiguration.CopyTo(configuations, configuration);
                    }
                }
                else
                {
                    Translators.TranslatorConfiguration.CopyTo(configuations, configuration);
                }

                // Caches through the two-argument instance Cache, which keys entries by the
                // translated configuration's Domain rather than by domainId and makes each
                // SectionList key an inner entry. A later hit needs those to match domainId and
                // section, ignoring case. If SectionList is null nothing is stored, so the next
                // call queries the store again.
                Cache(parentSection,  configuration);
                return configuration;

            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }

        /// <summary>
        /// Retrieves the default application setting.
        /// </summary>
        /// <param name="domainId">Specifies the domain of the user.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public Configuration GetDefaultApplicationConfiguration(string domainId)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType = BMS.Utils.MethodType.Get
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                Configuration configuration = new Configuration();
                // Reads AppDefault rows for the whole domain with no section filter and without
                // touching the cache; missing defaults fault with the app-config message.
                MasterConfigBO configuations = GetConfigurationBOs(ConfigType.AppDefault, string.Empty, domainId, string.Empty);

                if (configuations == null || configuations.ConfigList.Count == 0)
                {
                    throw new FaultException<DefaultConfigException>(
                        new DefaultConfigException()
                        {
                            UserName = string.Empty
                            ,
                            Message = Properties.Resources.ERR_DEFAULT_APP_CONFIG_NOT_FOUND
                        });
                }

                Translators.TranslatorConfiguration.CopyTo(configuations, configuration);
                return configuration; 
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }

        /// <summary>
        /// Retrieves the application setting based on a collection of section string for Home Page and Reg Tasks
        /// </summary>
        /// <param name="domainId">Domain name</param>
        /// <param name="configKeys">section/config key collection</param>        
        public Dictionary<string, Configuration> GetApplicationConfigurationForHomePage(string domainId, List<string> configKeys)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                // Keys use the default case-sensitive comparer, so keys differing only in case are
                // separate entries, while an exact repeat in configKeys makes Add throw an
                // ArgumentException.
                Dictionary<string, Configuration> configurationCollection = new Dictionary<string, Configuration>();              
                // A null configKeys throws before any lookup. An empty list returns an empty
                // dictionary without checking domainId; otherwise the first
                // GetApplicationConfiguration call validates it.
                foreach (string configKey in configKeys)
                {
                    // Any key containing "IsEvacuation" (case-sensitive) is read as a child of the
                    // fixed parent "IsEvacuation", so all such keys share the outer cache key
                    // "domain|IsEvacuation". Every other key is its own parent with no child.
                    if(configKey.Contains("IsEvacuation"))
                        configurationCollection.Add(configKey, GetApplicationConfiguration(domainId, "IsEvacuation", configKey));
                    else
                        configurationCollection.Add(configKey, GetApplicationConfiguration(domainId, configKey, string.Empty));
                }
                return configurationCollection;
             }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }
        #region save
        /// <summary>
        /// Saves the user profile.
        /// </summary>
        /// <param name="config">Identifies the profile settings that the user has set.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public void SetUserProfile(Configuration config)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                //we allow blank config if the user wants to save but didn't make any changes
                //so there is userName and domainId information
                if (config == null)
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "config"
                            ,
                            MethodType = BMS.Utils.MethodType.Set
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                // Empty parent and child sections make SaveConfiguration flush the whole cache,
                // query with no section filter and skip re-caching.
                SaveConfiguration(config, string.Empty, string.Empty);             
               
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }

        /// <summary>
        /// Saves the application configuration.
        /// </summary>
        /// <param name="config"> Identifies the profile settings that the user has set.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public void SetApplicationConfiguration(Configuration config, string parentSection, string childSection)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);

            try
            {
                if (config == null)
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "config"
                            ,
                            MethodType = BMS.Utils.MethodType.Set
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }
               // With either section named, only that part of the cache is removed and, for an
               // AppUser configuration, re-cached after the save. With both empty this behaves
               // like SetUserProfile and flushes everything.
               SaveConfiguration(config,parentSection, childSection);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }
        #endregion save

        #region Reset
        /// <summary>
        /// Resets the user profile to default.
        /// </summary>
        /// <param name="userName">Identifies the user whose profile is to be reset.</param>
        /// <param name="domainId">Specifies the domain of the user.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public Configuration ResetUserProfile(string userName, string domainId)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);           

            try
            {


                if (string.IsNullOrEmpty(userName))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "userName"
                            ,
                            MethodType = BMS.Utils.MethodType.Reset
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType= BMS.Utils.MethodType.Reset
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                // The flush comes before the default and user lookups, so it takes effect even
                // when one of the faults below is thrown.
                FlushCache();

                Configuration configuration = new Configuration();

                // Defaults are checked first, so a domain without UserDefault rows faults before
                // the user's rows are touched.
                MasterConfigBO defaultConfigurations = GetConfigurationBOs(ConfigType.UserDefault,string.Empty, domainId, string.Empty);

                if (defaultConfigurations == null || defaultConfigurations.ConfigList.Count == 0)
                {
                    throw new FaultException<DefaultConfigException>(
                        new DefaultConfigException()
                        {
                            UserName = string.Empty
                            ,
                            Message = Properties.Resources.ERR_DEFAULT_USER_PROFILE_NOT_FOUND
                        });
                }

                MasterConfigBO configuations = GetConfigurationBOs(ConfigType.User, userName, domainId, string.Empty);
         
                // A user with no stored rows is a fault rather than being created from defaults,
                // so reset applies only to existing profiles.
                if (configuations == null || configuations.ConfigList.Count == 0)
                {
                    throw new FaultException<DefaultConfigException>(
                        new DefaultConfigException()
                        {
                            UserName = userName
                            ,
                            Message = Properties.Resources.ERR_USER_PROFILE_NOT_FOUND
                        });
                }
                else //user profile exists
                {
                    // Deletes the user's rows, then saves a copy of the defaults relabelled with
                    // this user's name and the User type. SaveConfiguration queries the user's
                    // User rows again and adds or updates rows to match. UserName and ConfigType
                    // must be set before the save, or it would target whatever type and user name
                    // the translated defaults carry.
                    configuations.Delete();
                    Translators.TranslatorConfiguration.CopyTo(defaultConfigurations, configuration);
                    configuration.UserName = userName;
                    configuration.ConfigType = ConfigType.User;
                    SaveConfiguration(configuration, string.Empty, string.Empty);                    
                }
                return configuration;

            }

            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }
        /// <summary>
        /// Resets the application configuration to default.
        /// </summary>
        /// <param name="domainId">Specifies the domain of the user.</param>
        /// <exception cref="System.ServiceModel.FaultException{BMS.FaultContracts.NullParameterException}">
        /// Thrown when specified parameter is null.
        /// </exception>
        public Configuration ResetApplicationConfiguration(string domainId)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);

            try
            {

                if (string.IsNullOrEmpty(domainId))
                {
                    throw new FaultException<NullParameterException>(
                        new NullParameterException()
                        {
                            ParameterName = "domainId"
                            ,
                            MethodType = BMS.Utils.MethodType.Reset
                            ,
                            ErrorMessage = Properties.Resources.ERR_CONFIG_NULL_PARAMETER
                        });
                }

                // Flushed up front for the same reason as in ResetUserProfile; SaveConfiguration
                // flushes again because no section is passed.
                FlushCache();

                Configuration configuration = new Configuration();

                MasterConfigBO defaultConfigurations = GetConfigurationBOs(ConfigType.AppDefault, string.Empty, domainId, string.Empty);

                if (defaultConfigurations == null || defaultConfigurations.ConfigList.Count == 0)
                {
                    throw new FaultException<DefaultConfigException>(
                        new DefaultConfigException()
                        {
                            UserName = string.Empty
                            ,
                            Message = Properties.Resources.ERR_DEFAULT_APP_CONFIG_NOT_FOUND
                        });
                }

                 // Relabels the defaults as AppUser and saves with no section. SaveConfiguration
                 // loads the domain's AppUser rows for the user name carried by the translated
                 // defaults and drops those not among the defaults. There is no separate delete
                 // call, unlike the user reset.
                 Translators.TranslatorConfiguration.CopyTo(defaultConfigurations, configuration);               
                 configuration.ConfigType = ConfigType.AppUser;
                 SaveConfiguration(configuration, string.Empty, string.Empty);
               
                return configuration;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }
        #endregion reset

        #region Internal Functions

        /// <summary>
        /// Splits a multi-section configuration into one Configuration per section and stores each
        /// under CacheKey(Domain, parentSection), with the section name as inner key; two arguments
        /// reach this overload, three reach the static one. Example: Domain "d1", parent "P",
        /// sections A and B give cache["d1|P"]["A"] and cache["d1|P"]["B"], each with the source's
        /// ConfigType, Domain and UserName. Element lists are shared with the source, and each
        /// section takes the write lock separately, so a reader can find some sections before the
        /// rest are stored.
        /// </summary>
        internal void Cache(string parentSection, Configuration configuration)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                Configuration config = null;
                

                if (configuration.SectionList != null)
                {
                    foreach (var kvp in configuration.SectionList)
                    {
                        config = new Configuration();
                        config.ConfigType = configuration.ConfigType;
                        config.Domain = configuration.Domain;
                        config.UserName = configuration.UserName;
                        config.SectionList = new Dictionary<string, List<Element>>();
                        config.SectionList.Add(kvp.Key, kvp.Value);
                        Cache(CacheKey(configuration.Domain, parentSection), kvp.Key, config);
                    }
                }
            }
            finally
            {

                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }

        }
        /// <summary>
        /// Writes a configuration back in five steps: invalidate the cache, load the matching
        /// stored rows, drop loaded rows the configuration no longer contains, update or add one
        /// row per element, then save and, for AppUser settings under a named section, re-cache. A
        /// null configuration or SectionList throws, since the write loop always enumerates
        /// SectionList.
        /// </summary>
        internal void SaveConfiguration(Configuration configuration,string parentSection, string childSection)
        {
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);

            try
            {
     
                // A named section removes only CacheKey(Domain, parentSection), narrowed to
                // childSection when that is given; otherwise every cached entry for every domain
                // is cleared.
                if (!string.IsNullOrEmpty(parentSection) || !string.IsNullOrEmpty(childSection))
                {
                    RemoveCache(CacheKey(configuration.Domain, parentSection), childSection);
                }
                else
                {
                    FlushCache();
                }
                
                // Loads rows matching type, user name and domain, filtered by the child section if
                // given, else the parent, else unfiltered. Only loaded rows can be updated below;
                // an element whose row was not loaded gets a new row.
                MasterConfigBO configurations = GetConfigurationBOs(configuration.ConfigType, configuration.UserName, configuration.Domain, string.IsNullOrEmpty(childSection) ? parentSection:childSection );
                ConfigBO configuationValue = null;

                Configuration config = null;
                List<Element> elements = null;

                if (configurations != null && configurations.ConfigList.Count > 0)
                {
                    // Counts down because rows are removed inside the loop, which keeps the
                    // indices not yet visited valid. A loaded row is kept only if its SECTION is a
                    // key of SectionList and some element of that section has its CONFIG_KEY.
                    // Example: loaded (S1,k1), (S1,k2), (S2,k3) against SectionList {S1: [k1]}
                    // keeps (S1,k1) and removes the other two.
                    for (int index = configurations.ConfigList.Count - 1; index >= 0; index-- )
                    {
                        ConfigBO configElement = configurations.ConfigList[index];
                        if (configuration.SectionList.Keys.Contains(configElement.SECTION.Value))
                        {
                            List<Element> elementsdel = configuration.SectionList[configElement.SECTION.Value];
                            var itemDel = elementsdel.Where(a => a.Key == configElement.CONFIG_KEY.Value).FirstOrDefault();
                            if (itemDel == null)
                            {
                                configurations.ConfigList.Remove(configElement);
                            }
                        }
                        else
                        {
                            configurations.ConfigList.Remove(configElement);
                        }
                    }
                }
                else
                {
                    // With no loaded rows, a new empty row set is created from the same entity
                    // manager the query used, and every element becomes an added row.
                    configurations = (MasterConfigBO)MTServices.Instance[Properties.Resources.MT_MasterConfig].CreateNew();
                }

                // Each element is wrapped in a Configuration holding one section with one element,
                // so the translator writes exactly one row from it. Sections whose list is null
                // are skipped, and a null UserName is written as empty.
                foreach (var kvp in configuration.SectionList)
                {
                    if (kvp.Value != null)
                    {
                        foreach (Element element in kvp.Value)
                        {
                            config = new Configuration();
                            config.ConfigType = configuration.ConfigType;
                            config.Domain = configuration.Domain;
                            config.UserName = string.IsNullOrEmpty(configuration.UserName) ? string.Empty : configuration.UserName;
                            elements = new List<Element>();
                            elements.Add(element);
                            config.SectionList = new Dictionary<string, List<Element>>();
                            config.SectionList.Add(kvp.Key, elements);

                            // An existing row is matched by exact, case-sensitive SECTION and
                            // CONFIG_KEY and overwritten in place; otherwise a new row is added.
                            // When the row set is empty the lookup is skipped and the element is
                            // always added.
                            if (configurations != null && configurations.ConfigList.Count > 0)
                            {
                                IEntityCollection<ConfigBO> columnCollection = configurations.ConfigList;
                                ConfigBO configProperties = columnCollection.FirstOrDefault(a => a.SECTION.Value == kvp.Key
                                    && a.CONFIG_KEY.Value == element.Key);
                                if (configProperties != null)
                                {
                                    Translators.TranslatorConfiguration.CopyTo(config, configProperties);
                                }
                                else
                                {
                                    configuationValue = configurations.ConfigList.AddNew();
                                    Translators.TranslatorConfiguration.CopyTo(config, configuationValue);
                                }
                            }
                            else
                            {
                                configuationValue = configurations.ConfigList.AddNew();
                                Translators.TranslatorConfiguration.CopyTo(config, configuationValue);
                            } 
                            
                            
                        }
                    }
                }

                // The cache is refilled only after Save returns, so a save that throws leaves the
                // invalidated entries absent rather than caching unsaved values.
                configurations.Save();
                // Only AppUser settings saved under a named section are re-cached, under
                // CacheKey(Domain, parentSection) with each SectionList key as child. Other saves
                // leave the removed or flushed entries for the next read to refill.
                if (configuration.ConfigType == ConfigType.AppUser && (!string.IsNullOrEmpty(parentSection) || !string.IsNullOrEmpty(childSection)))
                {
                    Cache(parentSection, configuration);
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }
        /// <summary>
        /// Builds the store query for one configuration type and runs it. USER_NAME, CONFIG_TYPE
        /// (the enum member's name, such as "AppDefault") and DOMAIN_ID are always assigned, even
        /// when empty. SECTION is assigned only for a non-empty section, so otherwise it keeps
        /// whatever value the Parameters object already holds. The result may be null, and every
        /// caller checks for that.
        /// </summary>
        internal MasterConfigBO GetConfigurationBOs(ConfigType configType, string userName, string domainId, string section)
        {            
            DateTime tScheduled = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), tScheduled);
            try
            {
                IEntityManager emGetConfig = MTServices.Instance[Properties.Resources.MT_MasterConfig];
                ConfigurationParPO parGetConfig = (ConfigurationParPO)emGetConfig.Parameters;

                parGetConfig.USER_NAME.Value = userName;
                parGetConfig.CONFIG_TYPE.Value = configType.ToString();
                parGetConfig.DOMAIN_ID.Value = domainId;
                if (!string.IsNullOrEmpty(section))
                {
                    parGetConfig.SECTION.Value = section;
                }
                return (MasterConfigBO)emGetConfig.GetEntity(parGetConfig);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, tScheduled);
            }
        }
        #endregion Internal
    }
}
