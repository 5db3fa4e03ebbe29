// Stand-in for Web Deploy (a host program this machine lacks): deploys a package into the folder of
// the IIS stand-in by unpacking its Content/WebEngineSite/ into <folder>/<applicationName>/ and
// recording the parameters there, a line "name=value" each, in parameters.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Models;

namespace Stubs.Hosts
{
    /// <summary>
    /// Web Deploy into the folder of the IIS stand-in.
    /// </summary>
    public class DeploymentEngine : IDeploymentEngine
    {
        /// <summary>The file in the application's folder that holds the parameters.</summary>
        public const string ParametersFile = "parameters.txt";

        private const string SiteContent = "Content/WebEngineSite/";
        private readonly string _folder;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentEngine"/> class on the IIS stand-in's folder.
        /// </summary>
        public DeploymentEngine(string folder)
        {
            _folder = folder;
        }

        /// <inheritdoc />
        public bool IsMsDeployInstalled()
        {
            return true;
        }

        /// <inheritdoc />
        public DeploymentResult Deploy(string packagePath, string applicationName, IEnumerable<IPackageParameter> parameters, bool whatIf)
        {
            string applicationFolder = Path.Combine(_folder, applicationName);
            try
            {
                using (ZipArchive package = ZipFile.OpenRead(packagePath))
                {
                    List<ZipArchiveEntry> files = package.Entries
                        .Where(entry => entry.FullName.StartsWith(SiteContent) && entry.Name.Length > 0)
                        .ToList();
                    if (files.Count == 0)
                    {
                        return new DeploymentResult(1);
                    }

                    if (whatIf)
                    {
                        return new DeploymentResult(0);
                    }

                    foreach (ZipArchiveEntry file in files)
                    {
                        string path = Path.Combine(applicationFolder, file.FullName.Substring(SiteContent.Length));
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        file.ExtractToFile(path, true);
                    }
                }

                File.WriteAllLines(Path.Combine(applicationFolder, ParametersFile), parameters.Select(parameter => parameter.Name + "=" + parameter.Value));
                return new DeploymentResult(0);
            }
            catch (Exception)
            {
                return new DeploymentResult(1);
            }
        }

        /// <inheritdoc />
        public DeploymentResult RemoveDeployment(string packagePath, string applicationName, bool whatIf)
        {
            string applicationFolder = Path.Combine(_folder, applicationName);
            if (!Directory.Exists(applicationFolder))
            {
                return new DeploymentResult(1);
            }

            if (!whatIf)
            {
                Directory.Delete(applicationFolder, true);
            }

            return new DeploymentResult(0);
        }
    }
}
