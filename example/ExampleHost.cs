/*
 * Runs the deployment module's Deploy and Remove wizards from code instead of from their pages.
 * The constructor sends all NLog output to the given writer and builds a MEF container over the
 * module's types and PlainView. It adds the host's own exports: the container itself, file-kept
 * settings, console dialogs, and IIS and deployment engines on one folder. Deploy and Remove fetch
 * the module's services from that container and call the wizard steps in order: preconditions,
 * selection, each page's settings and Next, then the job. They return 1 at the first step that
 * fails, otherwise 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Deployment;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Services;
using Scada.WebEngine.DeploymentTool.Deployment.ViewModels;
using Stubs.Hosts;

namespace Example
{
    /// <summary>
    /// Does the wizard's part: composes the module with the host's exports and drives its jobs.
    /// </summary>
    public class ExampleHost
    {
        private readonly TextWriter _output;

        /// <summary>
        /// Composes the module; the settings are kept in the file.
        /// </summary>
        public ExampleHost(string settingsFile, TextReader input, TextWriter output)
        {
            _output = output;
            // Replaces NLog's global configuration, so every logger at every level writes
            // "LoggerName: message" to the writer; a later host would replace this target.
            var logging = new LoggingConfiguration();
            logging.AddRuleForAllLevels(new MethodCallTarget("output", (logEvent, parameters) => output.WriteLine(logEvent.LoggerName + ": " + logEvent.FormattedMessage)));
            LogManager.Configuration = logging;

            var environment = new FileEnvironmentService(settingsFile);
            // GetSetting returns null when IisFolder is missing, so the folder defaults to iis
            // beside the settings file, e.g. C:\work\example.settings gives C:\work\iis.
            string iisFolder = environment.GetSetting<string>("IisFolder") ?? Path.Combine(Path.GetDirectoryName(settingsFile), "iis");
            // Every type of the module's assembly goes into the catalog except those whose simple
            // name is PasswordBoxAssistant.
            var moduleTypes = typeof(PackageDeployService).Assembly.GetTypes().Where(type => type.Name != nameof(PasswordBoxAssistant));
            Container = new CompositionContainer(new AggregateCatalog(new TypeCatalog(moduleTypes), new TypeCatalog(typeof(PlainView))));
            var batch = new CompositionBatch();
            // The container exports itself, so parts importing CompositionContainer get this one;
            // Compose must run before Deploy or Remove ask for exports.
            batch.AddExportedValue(Container);
            batch.AddExportedValue<IEnvironmentService>(environment);
            batch.AddExportedValue<IPresentationService>(new ConsolePresentationService(input, output));
            batch.AddExportedValue<IIisEngine>(new IisEngine(iisFolder));
            batch.AddExportedValue<IDeploymentEngine>(new DeploymentEngine(iisFolder));
            Container.Compose(batch);
        }

        /// <summary>
        /// Gets the composition container.
        /// </summary>
        public CompositionContainer Container { get; }

        /// <summary>
        /// Deploys a package as the wizard does; returns the exit code.
        /// </summary>
        public int Deploy(IDictionary<string, string> options)
        {
            var service = Container.GetExportedValue<IPackageDeployService>();
            if (Failed(service.ValidatePackagePreconditions()))
            {
                return 1;
            }

            List<IPackage> packages = service.AvailablePackages.ToList();
            _output.WriteLine("Packages: " + string.Join(", ", packages.Select(candidate => candidate.Name)));
            // With --package the name must match exactly, case included; otherwise the highest
            // version wins numerically, e.g. 1.10.0 over 1.9.2. A version System.Version cannot
            // parse makes this throw, and no match gives null.
            IPackage package = options.ContainsKey("package")
                ? packages.FirstOrDefault(candidate => candidate.Name == options["package"])
                : packages.OrderByDescending(candidate => new Version(candidate.Version)).FirstOrDefault();
            if (package == null)
            {
                return 1;
            }

            _output.WriteLine("Package " + package.Name + ": " + package.Path);
            // By the service contract the settings view-models exist only after a package is
            // selected, so this must precede the reads below.
            service.SelectPackage(package);

            // Cast to the module's concrete type to reach its settings and browse command; any
            // other implementation throws InvalidCastException here.
            var deploySettingsViewModel = (DeploySettingsViewModel)service.DeploySettingsViewModel;
            DeploySettings deploySettings = deploySettingsViewModel.DeploySettings;
            deploySettings.ApplicationName = Option(options, "name", deploySettings.ApplicationName);
            deploySettings.ConnectorHostName = Option(options, "connector", deploySettings.ConnectorHostName);
            if (options.ContainsKey("data-dir"))
            {
                deploySettings.DataDirectoryPath = options["data-dir"];
            }
            else
            {
                // Without --data-dir the view-model's own browse command runs with a null
                // parameter instead of a direct assignment.
                deploySettingsViewModel.BrowseDataDirectoryCommand.Execute(null);
            }

            if (!deploySettings.Validate())
            {
                // Prints what GetErrors returns for a null property name; Failed's result is
                // ignored because the exit code is 1 either way.
                Failed(deploySettings.GetErrors(null).Cast<string>().ToList());
                return 1;
            }

            // By the contract, true means stay on the page, which counts as failure; the same rule
            // holds for each page below.
            if (deploySettingsViewModel.LeavingViewByNextAction())
            {
                return 1;
            }

            var securitySettingsViewModel = (SecuritySettingsViewModel)service.SecuritySettingsViewModel;
            SecuritySettings securitySettings = securitySettingsViewModel.SecuritySettings;
            if (options.ContainsKey("certificate"))
            {
                // Only the exact value self-signed enables generation; any other value, existing
                // or a typo alike, selects the existing configuration.
                securitySettings.IsGenCertificateEnabled = options["certificate"] == "self-signed";
                securitySettings.IsUseExistingConfigEnabled = !securitySettings.IsGenCertificateEnabled;
            }

            if (options.ContainsKey("autologin-user"))
            {
                securitySettings.IsAuthenticationByAutologin = true;
                securitySettings.IsAuthenticationByUsernameAndPassword = false;
                securitySettings.UsernameForAutologin = options["autologin-user"];
                securitySettings.CleartextPasswordForAutologin = Option(options, "autologin-password", null);
                securitySettings.ConfirmCleartextPasswordForAutologin = Option(options, "autologin-confirm", null);
            }

            if (securitySettingsViewModel.LeavingViewByNextAction())
            {
                return 1;
            }

            var validation = new ConsoleProgress(_output);
            service.Validate(validation);
            // A new ConsoleProgress starts with IsSuccessfull false, so validation passes only if
            // the service sets it to true.
            if (!validation.IsSuccessfull)
            {
                return 1;
            }

            var deployment = new ConsoleProgress(_output);
            service.Deploy(deployment);
            // Deployment is judged the other way round: it passes unless the service sets
            // IsErrorOccurred.
            return deployment.IsErrorOccurred ? 1 : 0;
        }

        /// <summary>
        /// Removes a deployed application as the wizard does; returns the exit code.
        /// </summary>
        public int Remove(IDictionary<string, string> options)
        {
            var service = Container.GetExportedValue<IApplicationRemoveService>();
            if (Failed(service.ValidateApplicationPreconditions()))
            {
                return 1;
            }

            // The leading slash is trimmed before comparing, e.g. /WebEngine matches --name
            // WebEngine; without --name the comparison is against null and nothing matches.
            IApplication application = service.RemovableApplications.FirstOrDefault(candidate => candidate.Name.TrimStart('/') == Option(options, "name", null));
            if (application == null)
            {
                _output.WriteLine("Removable applications: " + string.Join(", ", service.RemovableApplications.Select(candidate => candidate.Name + " " + candidate.WebEngineVersion)));
                return 1;
            }

            service.SelectApplication(application);
            if (service.RemoveSettingsViewModel.LeavingViewByNextAction())
            {
                return 1;
            }

            var removal = new ConsoleProgress(_output);
            service.Remove(removal);
            return removal.IsErrorOccurred ? 1 : 0;
        }

        private static string Option(IDictionary<string, string> options, string name, string defaultValue)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Prints each error and returns true when there was at least one; an empty collection
        /// prints nothing and returns false.
        /// </summary>
        private bool Failed(ICollection<string> errors)
        {
            foreach (string error in errors)
            {
                _output.WriteLine("Error: " + error);
            }

            return errors.Count > 0;
        }
    }
}
