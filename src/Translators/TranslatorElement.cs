using System;
using BMS.DataContracts;
using BMS.MT;
using MinoTia.Tracing;
using System.Reflection;

namespace BMS.Translators
{
    /// <summary>
    /// Copies a configuration setting's key and value between the business object and the element.
    /// </summary>
    public static class TranslatorElement
    {
        /// <summary>
        /// This method converts a user configuration business object to an element DataContract object
        /// </summary>
        /// <param name="configBO"> user configuration Business Object</param>
        /// <param name="element"> element DataContract object</param>
        public static void CopyTo(this ConfigBO configBO, Element element)
        {
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }

            try
            {
                element.Key = configBO.CONFIG_KEY.Value;
                element.Value = configBO.CONFIG_VALUE.Value;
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
        /// This method converts an element DataContract object to a user configuration business object
        /// </summary>
        /// <param name="element"> element DataContract object</param>
        /// <param name="configBO"> user configuration Business Object</param>
        public static void CopyTo(this Element element, ConfigBO configBO)
        {
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }

            try
            {
                configBO.CONFIG_KEY.Value = element.Key;
                configBO.CONFIG_VALUE.Value = element.Value;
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
