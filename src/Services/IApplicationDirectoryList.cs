/*
 * Contract returning the application directories as a sequence of strings.
 */
using System.Collections.Generic;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    internal interface IApplicationDirectoryList
    {
        IEnumerable<string> GetList();
    }
}
