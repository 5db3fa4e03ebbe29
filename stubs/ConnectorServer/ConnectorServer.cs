// Stand-in for the connector (a server on the connector host that talks to the runtime): listens on
// 127.0.0.1 at the port the environment variable CONNECTOR_PORT holds and answers ConnectionContext's
// request "<projectId> <runtimeName>" with one line. Started without arguments, its runtime is not
// running: "runtime unreachable". Started with "--runtime [projectId ...]": "connected" for those
// projects and "project not found" for any other.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Scada.WebEngine.ConnectorClient;

namespace Stubs.ConnectorServer
{
    /// <summary>
    /// The connector stand-in.
    /// </summary>
    public class ConnectorServer
    {
        private readonly TcpListener _listener;
        private readonly bool _isRuntimeRunning;
        private readonly List<string> _projectIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorServer"/> class.
        /// </summary>
        public ConnectorServer(int port, bool isRuntimeRunning, IEnumerable<string> projectIds)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _isRuntimeRunning = isRuntimeRunning;
            _projectIds = projectIds.ToList();
        }

        /// <summary>
        /// Runs the connector until it is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = int.Parse(Environment.GetEnvironmentVariable(ConnectionContext.PortSetting));
            new ConnectorServer(port, args.FirstOrDefault() == "--runtime", args.Skip(1)).Start();
            Console.WriteLine("Connector listening on 127.0.0.1:" + port + (args.Length > 0 ? ", runtime running" : ", runtime not running"));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening and answering in the background.
        /// </summary>
        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Stop()
        {
            _listener.Stop();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()))
                    {
                        writer.WriteLine(Reply(reader.ReadLine()));
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // Stopped.
            }
        }

        private string Reply(string request)
        {
            if (!_isRuntimeRunning)
            {
                return ConnectionContext.RuntimeUnreachableReply;
            }

            string projectId = request.Split(' ')[0];
            return _projectIds.Contains(projectId) ? ConnectionContext.ConnectedReply : ConnectionContext.ProjectNotFoundReply;
        }
    }
}
