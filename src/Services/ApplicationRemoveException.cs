/*
 * Exception raised by the remove service when no application was selected, or when the chosen one
 * is not among the removable applications. The protected constructor rebuilds an instance from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;
using Scada.WebEngine.DeploymentTool.Deployment.Models;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    [Serializable]
    public class ApplicationRemoveException : Exception
    {
        public ApplicationRemoveException()
        {
        }

        public ApplicationRemoveException(string message) : base(message)
        {
        }

        public ApplicationRemoveException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ApplicationRemoveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
