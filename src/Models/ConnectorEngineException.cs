#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// The exception that is thrown in case of any errors regarding the Scada Engine.
    /// </summary>
    [Serializable]
    public class ConnectorEngineException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorEngineException" /> class.
        /// </summary>
        public ConnectorEngineException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorEngineException" /> class.
        /// </summary>
        /// <param name="message">A <see cref="string" /> that describes the error.</param>
        public ConnectorEngineException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorEngineException" /> class.
        /// </summary>
        /// <param name="message">A <see cref="string" /> that describes the error.</param>
        /// <param name="inner">The exception instance that caused the current exception.</param>
        public ConnectorEngineException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorEngineException" /> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// A object that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// A  object that contains contextual information about the source or destination.
        /// </param>
        protected ConnectorEngineException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
