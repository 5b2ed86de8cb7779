/*
 * Translates user configuration rows between the middle-tier business objects and the
 * Configuration data contract. Each row of a MasterConfigBO carries a user, domain, config type,
 * section and key. The two MasterConfigBO overloads group these rows into a section-to-elements
 * dictionary, either on one Configuration or on one Configuration per user name in a list the
 * caller supplies. The third overload goes the other way and writes a single-section,
 * single-element Configuration into one ConfigBO. Each method wraps its work in entry and exit
 * tracing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BMS.DataContracts;
using BMS.MT;
using MinoTia.Tracing;
using System.Reflection;

namespace BMS.Translators
{
    public static class TranslatorConfiguration
    {
        /// <summary>
        /// This method converts a list of user configuration business object to a configuration DataContract object
        /// </summary>
        /// <param name="masterConfigBO"> user configuration Business Object </param>
        /// <param name="config"> configuration User Data Contract object</param>
        public static void CopyTo(this MasterConfigBO masterConfigBO, Configuration config)
        {
            // The start time is taken before the entry trace so that the finally block can pass
            // both it and the exit time to IWTrace.Exit, and that call still runs when the
            // translation throws.
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }
        
            try
            {
        
                List<ConfigBO> configList = new List<ConfigBO>();
                configList.AddRange(masterConfigBO.ConfigList);

                // User name, domain and config type come from the first row only, so an empty
                // ConfigList makes the [0] index throw ArgumentOutOfRangeException.
                config.UserName = configList[0].USER_NAME.Value;
                config.Domain = configList[0].DOMAIN_ID.Value;
                // Enum.Parse is case-sensitive here and throws ArgumentException when CONFIG_TYPE
                // does not name a ConfigType member.
                config.ConfigType = (ConfigType)Enum.Parse(typeof(ConfigType), configList[0].CONFIG_TYPE.Value);
                Element tempElement = null;
                // An existing SectionList is kept, so the rows are merged into any sections the
                // caller already filled.
                if (config.SectionList == null)
                {
                    config.SectionList = new Dictionary<string, List<Element>>();
                }
                
                foreach (ConfigBO dbConfig in configList)
                {
                    if (!config.SectionList.ContainsKey(dbConfig.SECTION.Value))
                        config.SectionList.Add(dbConfig.SECTION.Value, new List<Element>());
                    tempElement = new Element();
                    TranslatorElement.CopyTo(dbConfig, tempElement);
                    List<Element> sectionList = config.SectionList[dbConfig.SECTION.Value];
                    // Elements are keyed by section and CONFIG_KEY. A match is removed and the new
                    // element is appended, so the last row wins and moves to the end. For example,
                    // rows S1/K1, S1/K2 and then S1/K1 again leave S1 holding K2's element
                    // followed by the second K1 element.
                    Element existingElement = sectionList.Find(element => element.Key == dbConfig.CONFIG_KEY.Value);
                    if (existingElement != null)
                    {
                        config.SectionList[dbConfig.SECTION.Value].Remove(existingElement);
                    }
                    config.SectionList[dbConfig.SECTION.Value].Add(tempElement);
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                {
                    IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, startTime);
                }
            }
        }

        /// <summary>
        /// This method converts a list of user configuration business object to a list of configuration DataContract objects
        /// </summary>
        /// <param name="masterConfigBO"> user configuration Business Object </param>
        /// <param name="configList"> configuration User Data Contract list</param>
        public static void CopyTo(this MasterConfigBO masterConfigBO, List<Configuration> configList)
        {
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }
        
            try
            {
        
                List<ConfigBO> dbConfigListFromDB = new List<ConfigBO>();
                dbConfigListFromDB.AddRange(masterConfigBO.ConfigList);

                Configuration dbConfig = null;
                foreach (ConfigBO dbConfigFromDB in dbConfigListFromDB)
                {
                    // Configurations are matched by UserName alone and the domain is not compared,
                    // so rows for the same user name in different domains update one
                    // Configuration.
                    dbConfig = configList.Where(a => a.UserName == dbConfigFromDB.USER_NAME.Value).FirstOrDefault();
                    if (dbConfig == null)
                    {
                        dbConfig = new Configuration();
                    }
                    else
                    {
                        // A matched Configuration is removed here and added again after the
                        // update, so the list does not gain a second reference to it, and it ends
                        // up last.
                        configList.Remove(dbConfig);
                    }
                    // Domain and ConfigType are overwritten by every row, so for each user they
                    // reflect the last row read.
                    dbConfig.UserName = dbConfigFromDB.USER_NAME.Value;
                    dbConfig.Domain = dbConfigFromDB.DOMAIN_ID.Value;
                    dbConfig.ConfigType = (ConfigType)Enum.Parse(typeof(ConfigType), dbConfigFromDB.CONFIG_TYPE.Value);

                    Element element = null;
                    if (dbConfig.SectionList == null)
                    {
                        dbConfig.SectionList = new Dictionary<string, List<Element>>();
                    }
                    if (!dbConfig.SectionList.ContainsKey(dbConfigFromDB.SECTION.Value))
                        dbConfig.SectionList.Add(dbConfigFromDB.SECTION.Value, new List<Element>());
                    
                    element = new Element();
                    TranslatorElement.CopyTo(dbConfigFromDB, element);
                    List<Element> sectionList = dbConfig.SectionList[dbConfigFromDB.SECTION.Value];
                    // The same replace-by-key rule as the single-configuration overload applies: a
                    // later row with the same section and CONFIG_KEY replaces the earlier element.
                    Element existingElement = sectionList.Find(tempElement => tempElement.Key == dbConfigFromDB.CONFIG_KEY.Value);
                    if (existingElement != null)
                    {
                        dbConfig.SectionList[dbConfigFromDB.SECTION.Value].Remove(existingElement);
                    }
                    dbConfig.SectionList[dbConfigFromDB.SECTION.Value].Add(element);
                    configList.Add(dbConfig);
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                {
                    IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, startTime);
                }
            }
        }
        
        /// <summary>
        /// This method converts a configuration data contract object to a user configuration business object
        /// </summary>
        /// <param name="config">user configuration DataContract</param>
        /// <param name="configBO"> user configuration Business Object</param>
        public static void CopyTo(this Configuration config, ConfigBO configBO)
        {
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }
        
            try
            {
        
                // SingleOrDefault allows at most one section: two or more throw
                // InvalidOperationException, and none leaves section null for the lookup below.
                string section = config.SectionList.Keys.SingleOrDefault();

                configBO.CONFIG_TYPE.Value = config.ConfigType.ToString();
                configBO.USER_NAME.Value = config.UserName;
                configBO.DOMAIN_ID.Value = config.Domain;
                configBO.SECTION.Value = section;
                // Only the single element of that section is copied, and a section holding more
                // than one element makes SingleOrDefault throw InvalidOperationException.
                config.SectionList[section].SingleOrDefault().CopyTo(configBO);


            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                {
                    IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, startTime);
                }
            }
        }

    }
}
