#region Using Directives

using System;
using System.Runtime.Serialization;

using Scada.WebEngine.DeploymentTool.Deployment.Properties;

#endregion

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// The exception that is thrown in case of any errors during certificate generation.
    /// </summary>
    [Serializable]
    public class CertificateEngineException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateEngineException" /> class.
        /// </summary>
        public CertificateEngineException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateEngineException" /> class.
        /// </summary>
        /// <param name="message">A <see cref="string" /> that describes the error.</param>
        public CertificateEngineException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateEngineException" /> class.
        /// </summary>
        /// <param name="message">A <see cref="string" /> that describes the error.</param>
        /// <param name="inner">The exception instance that caused the current exception.</param>
        public CertificateEngineException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateEngineException" /> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// A object that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// A  object that contains contextual information about the source or destination.
        /// </param>
        protected CertificateEngineException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
