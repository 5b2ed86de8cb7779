using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using BMS.ServiceContracts;
using BMS.ServiceImplementation;

namespace BMS
{
    /// <summary>
    /// Hosts the configuration service over HTTP at the ServiceAddress setting until Enter is pressed.
    /// </summary>
    public static class Program
    {
        static void Main()
        {
            using (ServiceHost host = Open(new Uri(ConfigurationManager.AppSettings["ServiceAddress"])))
            {
                Console.WriteLine("Listening on {0}; press Enter to stop.", host.BaseAddresses[0]);
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Opens a host of the configuration service with a basicHttpBinding endpoint at the address.
        /// The service class's behaviour attributes that the host has not applied are added, since
        /// Mono's host does not apply them.
        /// </summary>
        public static ServiceHost Open(Uri address)
        {
            ServiceHost host = new ServiceHost(typeof(ConfigurationOperationsCore), address);
            host.AddServiceEndpoint(typeof(IConfigurationOperations), new BasicHttpBinding(), string.Empty);
            foreach (IServiceBehavior behavior in typeof(ConfigurationOperationsCore).GetCustomAttributes(true).OfType<IServiceBehavior>())
            {
                if (!host.Description.Behaviors.Contains(behavior.GetType()))
                {
                    host.Description.Behaviors.Add(behavior);
                }
            }
            host.Open();
            return host;
        }
    }
}
