/*
 * Contract that reads a package file's version into the out parameter and returns a bool.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    internal interface IPackageFileInfo
    {
        bool GetPackageVersion(string packageFilePath, out string version);
    }
}
