/*
 * Builds a throwaway web engine installation for deployment tests and removes it again. The
 * constructor creates a temp folder tree and writes a zip package holding an empty assembly
 * stamped with Version. It records the ProgramData path under a uniquely named registry value. It
 * also picks a free loopback port and exports it through an environment variable, optionally
 * starting a connector there. Deploy merges default options with overrides and runs them through
 * an ExampleHost rooted in the same folder, and Dispose undoes the registry, connector and folder
 * changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using Example;
using Microsoft.Win32;
using Scada.WebEngine.ConnectorClient;
using Stubs.ConnectorServer;

namespace Scada.WebEngine.DeploymentTool.Deployment.Tests
{
    /// <summary>
    /// A web engine installation as its installer lays it out (a package of version 1.2.3.4 named in
    /// the registry), an IIS folder, a data directory, and the connector in the given state:
    /// "online", "runtime unreachable" or null for none listening.
    /// </summary>
    internal sealed class Installation : IDisposable
    {
        public const string Version = "1.2.3.4";
        private const string DataDirKey = @"SOFTWARE\DRABEVAN\DataDir";
        /// <summary>
        /// The random value name keeps installations from overwriting each other's entry in the
        /// shared DataDir key, and Dispose deletes only this value.
        /// </summary>
        private readonly string _registryValue = "ProgramData_" + Guid.NewGuid().ToString("N");
        private readonly ConnectorServer _connector;

        public Installation(string connector = "online")
        {
            string programData = Path.Combine(Folder, "ProgramData");
            Directory.CreateDirectory(Path.Combine(programData, "WebEngine"));
            Directory.CreateDirectory(IisFolder);
            Directory.CreateDirectory(DataFolder);

            var assemblyName = new AssemblyName("Scada.WebEngine.Data") { Version = new Version(Version) };
            // Save access with Folder as the directory lets Save write the dll to disk so it can
            // be zipped; the module defines no types, so the dll carries only its name and
            // version.
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Save, Folder);
            assembly.DefineDynamicModule(assemblyName.Name, assemblyName.Name + ".dll");
            assembly.Save(assemblyName.Name + ".dll");
            PackagePath = Path.Combine(programData, "WebEngine", "Scada.WebEngine.WebApplication.zip");
            using (ZipArchive package = ZipFile.Open(PackagePath, ZipArchiveMode.Create))
            {
                package.CreateEntryFromFile(Path.Combine(Folder, assemblyName.Name + ".dll"), "Content/WebEngineSite/bin/Scada.WebEngine.Data.dll");
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DataDirKey))
            {
                key.SetValue(_registryValue, programData);
            }

            // Binding to port 0 lets the OS pick a free port; the listener is stopped right away
            // so the connector can bind that port, or nothing listens when connector is null.
            var freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();
            Environment.SetEnvironmentVariable(ConnectionContext.PortSetting, port.ToString());
            if (connector != null)
            {
                // Only "online" passes true; any other non-null string, such as "runtime
                // unreachable", starts a server with false.
                _connector = new ConnectorServer(port, connector == "online", new string[0]);
                _connector.Start();
            }
        }

        /// <summary>
        /// Property initializers run before the constructor body, so Folder is already set when the
        /// constructor builds paths from it.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "deployment-tests-" + Guid.NewGuid().ToString("N"));

        public string IisFolder
        {
            get { return Path.Combine(Folder, "iis"); }
        }

        public string DataFolder
        {
            get { return Path.Combine(Folder, "data"); }
        }

        public string PackagePath { get; }

        public ExampleHost Host(TextWriter output, string input = "")
        {
            return new ExampleHost(Path.Combine(Folder, "example.settings"), new StringReader(input), output);
        }

        /// <summary>
        /// Deploys app1 with the existing HTTPS configuration and autologin, less or more the options given as name, value.
        /// </summary>
        public int Deploy(TextWriter output, string input = "", params string[] options)
        {
            var deployOptions = new Dictionary<string, string>
            {
                { "package", "IIS " + Version }, { "name", "app1" }, { "connector", "localhost" }, { "data-dir", DataFolder },
                { "certificate", "existing" }, { "autologin-user", "web" }, { "autologin-password", "secret" }, { "autologin-confirm", "secret" },
            };
            // Options are read as name, value pairs that replace or add entries; for example
            // "name", "app2", "certificate", "new" overrides two defaults.
            for (int i = 0; i < options.Length; i += 2)
            {
                deployOptions[options[i]] = options[i + 1];
            }

            return Host(output, input).Deploy(deployOptions);
        }

        public void Dispose()
        {
            _connector?.Stop();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DataDirKey))
            {
                // Passing false makes a missing value a no-op instead of an exception.
                key.DeleteValue(_registryValue, false);
            }

            // The recursive delete removes the package, dll, iis and data folders in one call.
            Directory.Delete(Folder, true);
        }
    }
}
