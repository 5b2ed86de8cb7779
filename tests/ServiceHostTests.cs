/*
 * Hosts the service through Program.Open on a free loopback port and calls it over
 * BasicHttpBinding through a ChannelFactory channel. Over the wire, the test checks three things:
 * a stored default profile comes back to a user with no rows; an empty domain arrives as a typed
 * NullParameterException fault with its detail; each channel dispatcher carries exactly one
 * ErrorHandlerAttribute.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using BMS.DataContracts;
using BMS.FaultContracts;
using BMS.ServiceContracts;
using BMS.ServiceImplementation.Utils;
using ePractice.MiddleTier;
using Xunit;

namespace BMS.Tests
{
    public class ServiceHostTests
    {
        [Fact]
        public void Service_AnswersOverHttp()
        {
            DataStore.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Binding to port 0 lets the operating system choose a free port; stopping the
            // listener releases it for the host to open.
            TcpListener portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();
            Uri address = new Uri("http://localhost:" + port + "/ConfigurationOperations");

            using (ServiceHost host = Program.Open(address))
            {
                ChannelFactory<IConfigurationOperations> factory = new ChannelFactory<IConfigurationOperations>(new BasicHttpBinding(), new EndpointAddress(address));
                IConfigurationOperations client = factory.CreateChannel();

                client.SetUserProfile(ConfigurationOperationsTests.Config(ConfigType.UserDefault, null, "Grid", "Rows", "10"));
                Configuration profile = client.GetUserProfile("ann", ConfigurationOperationsTests.Domain);
                // The typed fault and its ParameterName must survive serialization to reach the
                // client as checked below.
                var fault = Assert.Throws<FaultException<NullParameterException>>(() => client.GetUserProfile("ann", string.Empty));

                Assert.Equal(new[] { "Rows=10" }, ConfigurationOperationsTests.Settings(profile, "Grid"));
                Assert.Equal("domainId", fault.Detail.ParameterName);
                // Single per dispatcher means the error handler is attached exactly once, not once
                // per behavior pass.
                Assert.All(host.ChannelDispatchers.Cast<ChannelDispatcher>(), dispatcher => Assert.Single(dispatcher.ErrorHandlers.OfType<ErrorHandlerAttribute>()));
                factory.Close();
            }
            // The store file is deleted only after the using block has closed the host.
            File.Delete(DataStore.FileName);
        }
    }
}
