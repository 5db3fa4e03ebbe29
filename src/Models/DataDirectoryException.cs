#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// The exception that is thrown in case of any errors regarding the data directory.
    /// </summary>
    [Serializable]
    public class DataDirectoryException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataDirectoryException" /> class.
        /// </summary>
        public DataDirectoryException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDirectoryException" /> class.
        /// </summary>
        /// <param name="message">A <see cref="string" /> that describes the error.</param>
        public DataDirectoryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDirectoryException" /> class.
        /// </summary>
        /// <param name="message">A <see cref="string" /> that describes the error.</param>
        /// <param name="inner">The exception instance that caused the current exception.</param>
        public DataDirectoryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDirectoryException" /> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// A object that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// A  object that contains contextual information about the source or destination.
        /// </param>
        protected DataDirectoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
