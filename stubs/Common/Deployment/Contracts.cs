// Replacement for Scada.Common.Deployment's contracts (that library can't be had here). The IIS and
// Web Deploy stand-ins in stubs/Hosts implement IIisEngine and IDeploymentEngine.
using System.Collections.Generic;
using Scada.Common.Deployment.Enums.Models;
using Scada.Common.Deployment.Models;

namespace Scada.Common.Deployment.Contracts.Models
{
    /// <summary>
    /// A Web Deploy package of the web application.
    /// </summary>
    public interface IPackage
    {
        /// <summary>Gets the name of the package.</summary>
        string Name { get; }

        /// <summary>Gets the path of the package file.</summary>
        string Path { get; }

        /// <summary>Gets the version of the web application in the package.</summary>
        string Version { get; }
    }

    /// <summary>
    /// A parameter of a package deployment.
    /// </summary>
    public interface IPackageParameter
    {
        /// <summary>Gets the name of the parameter.</summary>
        string Name { get; }

        /// <summary>Gets the value of the parameter.</summary>
        string Value { get; }
    }

    /// <summary>
    /// An application in IIS.
    /// </summary>
    public interface IApplication
    {
        /// <summary>Gets the name of the application, starting with "/".</summary>
        string Name { get; }

        /// <summary>Gets the version of the web engine of the application.</summary>
        string WebEngineVersion { get; }

        /// <summary>Gets the package of that version.</summary>
        IPackage Package { get; }

        /// <summary>Gets a value indicating whether the application is a web engine.</summary>
        bool IsWebEngine { get; }
    }

    /// <summary>
    /// Configures IIS.
    /// </summary>
    public interface IIisEngine
    {
        /// <summary>Checks whether IIS is installed in a usable version.</summary>
        IisInstallCheckStates CheckIsIIsInstalled();

        /// <summary>Gets the applications; the file dllPath names, relative to an application, marks a web engine.</summary>
        IEnumerable<IApplication> GetApplications(IEnumerable<IPackage> packages, string dllPath);

        /// <summary>Gets whether the application pool of the application exists.</summary>
        bool IsAppPoolExistingFromApplicationName(string applicationName);

        /// <summary>Gets the name of the application pool of the application.</summary>
        string GetAppPoolNameFromApplicationName(string applicationName);

        /// <summary>Creates the application pool of the application, or reuses it.</summary>
        void CreateOrReuseAppPoolFromApplicationName(string applicationName, ApplicationPoolRuntimeVersion runtimeVersion, bool start);

        /// <summary>Stops the application pool of the application.</summary>
        void StopAppPoolFromApplicationName(string applicationName);

        /// <summary>Removes the application pool of the application.</summary>
        void RemoveAppPoolFromApplicationName(string applicationName);

        /// <summary>Binds HTTPS with the certificate.</summary>
        void EnableHttpsBinding(string applicationName, Certificate certificate);

        /// <summary>Gets whether a valid HTTPS binding exists.</summary>
        bool IsHttpsBindingValid();

        /// <summary>Sets whether the application requires SSL.</summary>
        void SetRequireSsl(string applicationName, bool requireSsl);
    }

    /// <summary>
    /// Deploys packages with Web Deploy.
    /// </summary>
    public interface IDeploymentEngine
    {
        /// <summary>Gets whether Web Deploy is installed.</summary>
        bool IsMsDeployInstalled();

        /// <summary>Deploys the package as the application with the parameters.</summary>
        DeploymentResult Deploy(string packagePath, string applicationName, IEnumerable<IPackageParameter> parameters, bool whatIf);

        /// <summary>Removes the deployment of the package as the application.</summary>
        DeploymentResult RemoveDeployment(string packagePath, string applicationName, bool whatIf);
    }
}
