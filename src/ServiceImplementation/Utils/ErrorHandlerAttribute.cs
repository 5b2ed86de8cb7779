using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace BMS.ServiceImplementation.Utils
{
    /// <summary>
    /// Service behaviour that writes each error of the service's operations through
    /// System.Diagnostics.Trace, leaving the fault sent to the client as it is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ErrorHandlerAttribute : Attribute, IServiceBehavior, IErrorHandler
    {
        /// <summary>
        /// Adds this handler to each channel dispatcher of the host.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(this);
            }
        }

        /// <summary>
        /// Adds no binding parameters.
        /// </summary>
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Accepts every service.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// Writes the error through the trace.
        /// </summary>
        public bool HandleError(Exception error)
        {
            Trace.TraceError(error.ToString());
            return false;
        }

        /// <summary>
        /// Keeps the fault that the service provides.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
        }
    }
}
