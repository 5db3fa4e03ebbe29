#region Using Directives

using System;
using System.ComponentModel.Composition;

using NLog;

using Scada.WebEngine.ConnectorClient;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;

#endregion

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// Test a connector for connection against the Scada runtime. 
    /// </summary>
    [Export(typeof(IConnectorEngine))]
    internal class ConnectorEngine : IConnectorEngine
    {
        /// <summary>
        /// Validation log
        /// </summary>
        private static readonly Logger ValidationLogger = LogManager.GetLogger("ValidationLogger");

        /// <summary>
        /// Determines if the Scada Engine service is currently running.
        /// </summary>
        /// <param name="connectorHostName">The hostname of the connector.</param>
        /// <returns>true if service is running; false if service not running.</returns>
        public bool IsConnectorEngineOnline(String connectorHostName)
        {
            bool projectNotFoundExceptionThrown = false;
            bool connectionFailedExceptionThrown = false;
            try
            {
                new ConnectionContext(connectorHostName, "NotExisitingUser", "NotExistingPassword", 0, 0, "{73768CCC-CBB0-4F60-8958-746B3634C1CB}", "zenonV6");
            }
            catch (ScadaSystemConnectionFailedException)
            {
                connectionFailedExceptionThrown = true;
            }
            catch (ProjectNotFoundException)
            {
                projectNotFoundExceptionThrown = true;
            }
            catch
            {
                // Ignore any other exceptions
            }

            if (!projectNotFoundExceptionThrown & connectionFailedExceptionThrown)
            {
                ValidationLogger.Warn(Resources.ConnectorEngine_RuntimeUnreachable);
            }
            else if (!projectNotFoundExceptionThrown && !connectionFailedExceptionThrown)
            {
                ValidationLogger.Warn(Resources.ConnectorEngine_ConnectionFailed);
            }

            return projectNotFoundExceptionThrown;
        }
    }
}
