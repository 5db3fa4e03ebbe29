/*
 * Builds the list of deployable packages by checking each directory from the directory list for
 * the web-application zip file. A package is created only when the zip's version can be read, and
 * it is named after that version.
 */
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Models;
using System.Collections.Generic;
using System.IO;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    internal class PackageManager
    {
        private readonly IPackageFileInfo _packageFileInfo;
        private readonly IApplicationDirectoryList _applicationDirectoryList;
        private const string IIS_PACKAGE_SPECIFIER = "IIS";
        private const string PACKAGE_SPECIFIER_SEPARATOR = " ";
        private const string VERSIONED_IIS_PACKAGE_PREFIX = IIS_PACKAGE_SPECIFIER + PACKAGE_SPECIFIER_SEPARATOR;
        private const string ZIP_PACKAGE_FILE_NAME = "Scada.WebEngine.WebApplication.zip";

        public PackageManager(IPackageFileInfo packageFileInfo, IApplicationDirectoryList applicationDirectoryList)
        {
            _packageFileInfo = packageFileInfo;
            _applicationDirectoryList = applicationDirectoryList;
        }

        public List<IPackage> AvailablePackages()
        {
            var packageDirectoryPaths = _applicationDirectoryList.GetList();
            var packages = new List<IPackage>();
            foreach (string packageDirectoryPath in packageDirectoryPaths)
            {
                string packageFilePath;
                string version;
                // Directories without the zip file, or whose zip lacks the version assembly, are
                // skipped silently. If no directory qualifies, an empty list is returned.
                if (GetPackageInfo(packageDirectoryPath, out packageFilePath, out version))
                {
                    packages.Add(new Package(VERSIONED_IIS_PACKAGE_PREFIX + version,
                    packageFilePath,
                    version));
                }
            }
            return packages;
        }

        private bool GetPackageInfo(string applicationPath, out string packageFilePath, out string version)
        {
            // The zip file name is fixed, so each directory can contribute at most one package.
            packageFilePath = Path.Combine(applicationPath, ZIP_PACKAGE_FILE_NAME);
            return _packageFileInfo.GetPackageVersion(packageFilePath, out version);
        }
    }
}
