using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    internal class PackageFileInfo : IPackageFileInfo
    {
        private const string WEB_ENGINE_DLL = "Content/WebEngineSite/bin/Scada.WebEngine.Data.dll";
        public bool GetPackageVersion(string packageFilePath, out string version)
        {
            version = "";

            if (!File.Exists(packageFilePath))
            {
                return false;
            }
            ZipArchive package = ZipFile.OpenRead(packageFilePath);
            ZipArchiveEntry webEngineDll = package.GetEntry(WEB_ENGINE_DLL);
            if (webEngineDll == null)
            {
                package.Dispose();
                return false;
            }
            byte[] deploymentAgentBytes = new byte[webEngineDll.Length];
            using (package)
            using (Stream deploymentAgentStream = webEngineDll.Open())
            {
                int offset = 0;
                int read;
                while (offset < deploymentAgentBytes.Length &&
                       (read = deploymentAgentStream.Read(deploymentAgentBytes, offset, deploymentAgentBytes.Length - offset)) > 0)
                {
                    offset += read;
                }
            }
            //The assembly can only be reflected on within a different appDomain
            AppDomain tempAppDomain = AppDomain.CreateDomain("TemporaryAppDomain");
            try
            {
                // ReSharper disable once PossibleNullReferenceException
                RemoteVersionReader versionReader = (RemoteVersionReader)tempAppDomain.CreateInstanceAndUnwrap(
                    typeof(RemoteVersionReader).Assembly.FullName,
                    typeof(RemoteVersionReader).FullName);
                version = versionReader.GetVersion(deploymentAgentBytes);
            }
            finally
            {
                AppDomain.Unload(tempAppDomain);
            }
            return true;
        }

        private class RemoteVersionReader : MarshalByRefObject
        {
            // ReSharper disable once MemberCanBeMadeStatic.Local
            // ReSharper disable once UnusedMember.Local
            public string GetVersion(byte[] array)
            {
                return Assembly.ReflectionOnlyLoad(array).GetName().Version.ToString();
            }
        }
    }
}
