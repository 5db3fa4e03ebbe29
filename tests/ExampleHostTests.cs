using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Scada.WebEngine.DeploymentTool.Deployment.ViewModels;
using Stubs.Hosts;
using Xunit;

namespace Scada.WebEngine.DeploymentTool.Deployment.Tests
{
    public class ExampleHostTests
    {
        [Fact]
        public void DeployPutsTheFoundPackageIntoIisWithItsParametersAndAnApplicationPool()
        {
            using (var installation = new Installation())
            {
                var output = new StringWriter();
                var service = installation.Host(output).Container.GetExportedValue<IPackageDeployService>();
                // An empty result means no prerequisite is missing while the IIS folder exists.
                Assert.Empty(service.ValidatePackagePreconditions());
                Assert.Contains(service.AvailablePackages, package => package.Path == installation.PackagePath && package.Name == "IIS " + Installation.Version);
                // Opening with FileShare.None throws if any handle is still open, so this checks
                // that finding the packages left the package file closed.
                File.Open(installation.PackagePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();

                Assert.Equal(0, installation.Deploy(output));

                string applicationFolder = Path.Combine(installation.IisFolder, "app1");
                // Split at the first '=' only, because the encrypted password is Base64 and may
                // end in '=' padding.
                Dictionary<string, string> parameters = File.ReadAllLines(Path.Combine(applicationFolder, DeploymentEngine.ParametersFile))
                    .Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(parameter => parameter[0], parameter => parameter[1]);
                Assert.Equal("localhost", parameters["ConnectorServerAddress"]);
                Assert.Equal(installation.DataFolder, parameters["DataDirectoryPath"]);
                Assert.Equal("web", parameters["AutoLogin_Username"]);
                // The password is stored encrypted, so it must be present but differ from the
                // plain "secret".
                Assert.NotEmpty(parameters["AutoLogin_Password"]);
                Assert.NotEqual("secret", parameters["AutoLogin_Password"]);
                // A file of the package's site content lands in the application's bin folder.
                Assert.True(File.Exists(Path.Combine(applicationFolder, "bin", "Scada.WebEngine.Data.dll")));
                Assert.True(new IisEngine(installation.IisFolder).IsAppPoolExistingFromApplicationName("app1"));

                File.WriteAllText(Path.Combine(installation.IisFolder, "blocked"), "a file where Web Deploy's folder goes");
                Assert.Equal(1, installation.Deploy(output, "", "name", "blocked"));
                // Appending NewLine makes this check that the failure message is the last line
                // written.
                Assert.EndsWith(Resources.PackageDeployService_DeployFailed + output.NewLine, output.ToString());

                // Asking for a self-signed certificate for app2 also ends the run with the deploy
                // failure as its last line.
                Assert.Equal(1, installation.Deploy(output, "", "name", "app2", "certificate", "self-signed"));
                Assert.EndsWith(Resources.PackageDeployService_DeployFailed + output.NewLine, output.ToString());
            }
        }

        [Fact]
        public void RemoveTakesTheDeployedApplicationAndItsPoolAway()
        {
            using (var installation = new Installation())
            {
                var output = new StringWriter();
                Assert.Equal(0, installation.Deploy(output));
                ExampleHost host = installation.Host(output);
                IApplication application = Assert.Single(host.Container.GetExportedValue<IApplicationRemoveService>().RemovableApplications);
                Assert.Equal("/app1", application.Name);
                Assert.Equal(Installation.Version, application.WebEngineVersion);
                Assert.Equal(installation.PackagePath, application.Package.Path);

                // The name option takes the folder name, without the slash.
                Assert.Equal(0, host.Remove(new Dictionary<string, string> { { "name", "app1" } }));

                Assert.False(Directory.Exists(Path.Combine(installation.IisFolder, "app1")));
                Assert.False(new IisEngine(installation.IisFolder).IsAppPoolExistingFromApplicationName("app1"));
            }
        }

        [Theory]
        [InlineData("app1")]
        [InlineData("app1AppPool.apppool")]
        public void RemoveFailsWhenTheApplicationOrItsPoolIsGone(string goneAfterListing)
        {
            using (var installation = new Installation())
            {
                var output = new StringWriter();
                Assert.Equal(0, installation.Deploy(output));
                ExampleHost host = installation.Host(output);
                Assert.Single(host.Container.GetExportedValue<IApplicationRemoveService>().RemovableApplications);
                string gone = Path.Combine(installation.IisFolder, goneAfterListing);
                // The application is a folder and its pool record a file named from the
                // application name plus AppPool and .apppool, hence the two ways to delete.
                if (Directory.Exists(gone))
                {
                    Directory.Delete(gone, true);
                }
                else
                {
                    File.Delete(gone);
                }

                Assert.Equal(1, host.Remove(new Dictionary<string, string> { { "name", "app1" } }));
                Assert.EndsWith(Resources.PackageDeployService_RemoveFailed + output.NewLine, output.ToString());
            }
        }

        [Fact]
        public void PreconditionsFailWithoutIis()
        {
            using (var installation = new Installation())
            {
                // Non-recursive, so this needs the fresh IIS folder to be empty; without the
                // folder the IIS check reports IIS as not installed.
                Directory.Delete(installation.IisFolder);
                var output = new StringWriter();
                ExampleHost host = installation.Host(output);

                // Even without any options the run fails with exit code 1 and prints the
                // IIS-missing prerequisite message.
                Assert.Equal(1, host.Deploy(new Dictionary<string, string>()));

                Assert.Contains(Resources.PackageDeployService_Prerequisite_IISInstallationMissing, output.ToString());
                Assert.False(host.Container.GetExportedValue<IPackageDeployService>().IsDeployPossible);
            }
        }

        [Fact]
        public void ValidationFailsForAnApplicationNameInUse()
        {
            using (var installation = new Installation())
            {
                // An existing folder counts as an application, so the name app1 is taken.
                Directory.CreateDirectory(Path.Combine(installation.IisFolder, "app1"));
                var output = new StringWriter();

                Assert.Equal(1, installation.Deploy(output));

                Assert.Contains(string.Format(Resources.PackageDeployService_AppNameUsed, "app1"), output.ToString());
                // No parameters file shows that the deploy itself never ran.
                Assert.False(File.Exists(Path.Combine(installation.IisFolder, "app1", DeploymentEngine.ParametersFile)));
            }
        }

        [Theory]
        [InlineData(null, "ConnectorEngine_ConnectionFailed")]
        [InlineData("runtime unreachable", "ConnectorEngine_RuntimeUnreachable")]
        [InlineData("online", null)]
        public void ValidationSucceedsOnlyWithTheConnectorOnline(string connector, string warning)
        {
            using (var installation = new Installation(connector))
            {
                var output = new StringWriter();
                var service = installation.Host(output).Container.GetExportedValue<IPackageDeployService>();
                service.ValidatePackagePreconditions();
                service.SelectPackage(service.AvailablePackages.First(package => package.Path == installation.PackagePath));
                var deploySettings = ((DeploySettingsViewModel)service.DeploySettingsViewModel).DeploySettings;
                deploySettings.ApplicationName = "app1";
                deploySettings.ConnectorHostName = "localhost";
                deploySettings.DataDirectoryPath = installation.DataFolder;
                var progress = new ConsoleProgress(output);

                service.Validate(progress);

                // Progress counts as successful only when no warning is expected.
                Assert.Equal(warning == null, progress.IsSuccessfull);
                if (warning != null)
                {
                    Assert.Contains(Resources.ResourceManager.GetString(warning), output.ToString());
                }
            }
        }

        [Theory]
        [InlineData("", "secret", "secret", "SecuritySettingsView_Auth_Autologin_Username_Missing")]
        [InlineData("web", "", "", "SecuritySettingsView_Auth_Autologin_Password_Missing")]
        [InlineData("web", "secret", "secrets", "SecuritySettingsView_Auth_Autologin_Password_Mismatch")]
        public void SecuritySettingsViewStaysWithAnErrorForIncompleteAutologin(string user, string password, string confirmation, string error)
        {
            using (var installation = new Installation())
            {
                var output = new StringWriter();

                // The option pairs set the autologin user, password and confirmation for the run.
                Assert.Equal(1, installation.Deploy(output, "", "autologin-user", user, "autologin-password", password, "autologin-confirm", confirmation));

                Assert.Contains("Error: " + Resources.ResourceManager.GetString(error), output.ToString());
                // The validation start message never appears, so the run stops on the security
                // settings before validating.
                Assert.DoesNotContain(Resources.PackageDeployService_ValidationStarted, output.ToString());
            }
        }

        [Fact]
        public void DeploySettingsViewCreatesAMissingDataDirectoryOnYes()
        {
            using (var installation = new Installation())
            {
                string dataFolder = Path.Combine(installation.DataFolder, "new");

                var output = new StringWriter();

                // The "y" answers the question to create the missing directory; the exit code is
                // not checked.
                installation.Deploy(output, "y", "data-dir", dataFolder);

                Assert.Contains(string.Format(Resources.DeploySettingsViewModel_CreateDirectoryMessage, dataFolder), output.ToString());
                Assert.True(Directory.Exists(dataFolder));
            }
        }
    }
}
