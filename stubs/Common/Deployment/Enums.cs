// Replacement for Scada.Common.Deployment's enumerations (that library can't be had here).
namespace Scada.Common.Deployment.Enums.Models
{
    /// <summary>
    /// The results of the IIS installation check.
    /// </summary>
    public enum IisInstallCheckStates
    {
        Ok,
        IisNotInstalled,
        IisVersionTooLow
    }

    /// <summary>
    /// The .NET runtime versions of an application pool.
    /// </summary>
    public enum ApplicationPoolRuntimeVersion
    {
        VERSION_4
    }
}
