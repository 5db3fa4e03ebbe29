/*
 * Exception type for package deployment failures. It has the usual constructors, including the
 * protected one that rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    [Serializable]
    public class PackageDeployException : Exception
    {
        public PackageDeployException()
        {
        }

        public PackageDeployException(string message) : base(message)
        {
        }

        public PackageDeployException(string message, Exception inner) : base(message, inner)
        {
        }

        protected PackageDeployException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
