// Stand-in for IIS (a host program this machine lacks): keeps IIS's state in one folder. IIS counts
// as installed when the folder exists; each sub-folder is an application, and the application
// pools, the RequireSsl flags and the HTTPS binding are record files beside them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Enums.Models;
using Scada.Common.Deployment.Models;

namespace Stubs.Hosts
{
    /// <summary>
    /// IIS on a folder.
    /// </summary>
    public class IisEngine : IIisEngine
    {
        private const string AppPoolStarted = "Started";
        private const string AppPoolStopped = "Stopped";
        private readonly string _folder;

        /// <summary>
        /// Initializes a new instance of the <see cref="IisEngine"/> class on the folder.
        /// </summary>
        public IisEngine(string folder)
        {
            _folder = folder;
        }

        private string HttpsBindingRecord
        {
            get { return Path.Combine(_folder, "https-binding"); }
        }

        /// <inheritdoc />
        public IisInstallCheckStates CheckIsIIsInstalled()
        {
            return Directory.Exists(_folder) ? IisInstallCheckStates.Ok : IisInstallCheckStates.IisNotInstalled;
        }

        /// <inheritdoc />
        public IEnumerable<IApplication> GetApplications(IEnumerable<IPackage> packages, string dllPath)
        {
            if (!Directory.Exists(_folder))
            {
                return new List<IApplication>();
            }

            return Directory.GetDirectories(_folder)
                .Select(directory => (IApplication)new Application(directory, packages, dllPath))
                .ToList();
        }

        /// <inheritdoc />
        public bool IsAppPoolExistingFromApplicationName(string applicationName)
        {
            return File.Exists(AppPoolRecord(applicationName));
        }

        /// <inheritdoc />
        public string GetAppPoolNameFromApplicationName(string applicationName)
        {
            return applicationName + "AppPool";
        }

        /// <inheritdoc />
        public void CreateOrReuseAppPoolFromApplicationName(string applicationName, ApplicationPoolRuntimeVersion runtimeVersion, bool start)
        {
            File.WriteAllLines(AppPoolRecord(applicationName), new[] { runtimeVersion.ToString(), start ? AppPoolStarted : AppPoolStopped });
        }

        /// <inheritdoc />
        public void StopAppPoolFromApplicationName(string applicationName)
        {
            string[] record = File.ReadAllLines(AppPoolRecord(applicationName));
            record[1] = AppPoolStopped;
            File.WriteAllLines(AppPoolRecord(applicationName), record);
        }

        /// <inheritdoc />
        public void RemoveAppPoolFromApplicationName(string applicationName)
        {
            File.Delete(AppPoolRecord(applicationName));
        }

        /// <inheritdoc />
        public void EnableHttpsBinding(string applicationName, Certificate certificate)
        {
            File.WriteAllText(HttpsBindingRecord, certificate.GetSubjectName());
        }

        /// <inheritdoc />
        public bool IsHttpsBindingValid()
        {
            return File.Exists(HttpsBindingRecord);
        }

        /// <inheritdoc />
        public void SetRequireSsl(string applicationName, bool requireSsl)
        {
            File.WriteAllText(Path.Combine(_folder, applicationName + ".requiressl"), requireSsl.ToString());
        }

        private string AppPoolRecord(string applicationName)
        {
            return Path.Combine(_folder, GetAppPoolNameFromApplicationName(applicationName) + ".apppool");
        }

        private class Application : IApplication
        {
            public Application(string directory, IEnumerable<IPackage> packages, string dllPath)
            {
                Name = "/" + Path.GetFileName(directory);
                string dll = Path.Combine(directory, dllPath.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
                IsWebEngine = File.Exists(dll);
                if (IsWebEngine)
                {
                    WebEngineVersion = AssemblyName.GetAssemblyName(dll).Version.ToString();
                    Package = packages.FirstOrDefault(package => package.Version == WebEngineVersion);
                }
            }

            public string Name { get; }

            public string WebEngineVersion { get; }

            public IPackage Package { get; }

            public bool IsWebEngine { get; }
        }
    }
}
