/*
 * Reads the version of a web-application package, a zip archive, from the assembly it carries at a
 * fixed entry path. The entry is unpacked into memory and its assembly name is read in a temporary
 * application domain, which is unloaded afterwards.
 */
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
            // The out value stays empty on every path that returns false.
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
            // The buffer is sized from the entry's uncompressed length.
            byte[] webEngineDllBytes = new byte[webEngineDll.Length];
            using (package)
            using (Stream webEngineDllStream = webEngineDll.Open())
            {
                int offset = 0;
                int read;
                // Read may return fewer bytes than requested, so the loop continues until the
                // buffer is full or the stream ends.
                while (offset < webEngineDllBytes.Length &&
                       (read = webEngineDllStream.Read(webEngineDllBytes, offset, webEngineDllBytes.Length - offset)) > 0)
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
                version = versionReader.GetVersion(webEngineDllBytes);
            }
            finally
            {
                // Unloading happens even when reading fails, so the reflection-only assembly is
                // not left loaded.
                AppDomain.Unload(tempAppDomain);
            }
            return true;
        }

        private class RemoteVersionReader : MarshalByRefObject
        {
            // ReSharper disable once MemberCanBeMadeStatic.Local
            // ReSharper disable once UnusedMember.Local
            public string GetVersion(byte[] rawAssembly)
            {
                return Assembly.ReflectionOnlyLoad(rawAssembly).GetName().Version.ToString();
            }
        }
    }
}
