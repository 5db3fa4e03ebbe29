// Replacement for Scada.WebEngine.ConnectorClient (that library can't be had here): connects over TCP
// to the connector at the host, on the port that the setting CONNECTOR_PORT (an environment
// variable) holds, sends "<projectId> <runtimeName>" as one line and reads one reply line:
// "runtime unreachable", "project not found" or "connected".
using System;
using System.IO;
using System.Net.Sockets;

namespace Scada.WebEngine.ConnectorClient
{
    /// <summary>
    /// A connection to a project of a runtime, through a connector.
    /// </summary>
    public class ConnectionContext
    {
        /// <summary>The name of the setting that holds the connector's port.</summary>
        public const string PortSetting = "CONNECTOR_PORT";

        /// <summary>The connector's reply when its runtime can't be reached.</summary>
        public const string RuntimeUnreachableReply = "runtime unreachable";

        /// <summary>The connector's reply when the runtime doesn't know the project.</summary>
        public const string ProjectNotFoundReply = "project not found";

        /// <summary>The connector's reply when the project is connected.</summary>
        public const string ConnectedReply = "connected";

        /// <summary>
        /// Connects to the project of the runtime through the connector at the host.
        /// </summary>
        /// <param name="connectorHostName">The host of the connector.</param>
        /// <param name="userName">The user name; not checked by this replacement.</param>
        /// <param name="password">The password; not checked by this replacement.</param>
        /// <param name="connectTimeout">Not used by this replacement.</param>
        /// <param name="commandTimeout">Not used by this replacement.</param>
        /// <param name="projectId">The project's id.</param>
        /// <param name="runtimeName">The runtime's name.</param>
        /// <exception cref="ScadaSystemConnectionFailedException">The connector can't reach its runtime.</exception>
        /// <exception cref="ProjectNotFoundException">The runtime doesn't know the project.</exception>
        /// <exception cref="SocketException">The connector can't be reached.</exception>
        public ConnectionContext(string connectorHostName, string userName, string password, int connectTimeout, int commandTimeout, string projectId, string runtimeName)
        {
            int port = int.Parse(Environment.GetEnvironmentVariable(PortSetting));
            using (var client = new TcpClient(connectorHostName, port))
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()))
            {
                writer.WriteLine(projectId + " " + runtimeName);
                writer.Flush();
                string reply = reader.ReadLine();
                if (reply == RuntimeUnreachableReply)
                {
                    throw new ScadaSystemConnectionFailedException(connectorHostName + ": " + reply);
                }

                if (reply == ProjectNotFoundReply)
                {
                    throw new ProjectNotFoundException(projectId + ": " + reply);
                }
            }
        }
    }

    /// <summary>
    /// The exception that is thrown when the connector can't reach its runtime.
    /// </summary>
    public class ScadaSystemConnectionFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScadaSystemConnectionFailedException"/> class.
        /// </summary>
        public ScadaSystemConnectionFailedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when the runtime doesn't know the project.
    /// </summary>
    public class ProjectNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectNotFoundException"/> class.
        /// </summary>
        public ProjectNotFoundException(string message)
            : base(message)
        {
        }
    }
}
