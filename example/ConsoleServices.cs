using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Views;

namespace Example
{
    /// <summary>
    /// Keeps the settings in a file, a line "name=value" each.
    /// </summary>
    public class FileEnvironmentService : IEnvironmentService
    {
        private readonly string _file;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileEnvironmentService"/> class.
        /// </summary>
        public FileEnvironmentService(string file)
        {
            _file = file;
        }

        /// <inheritdoc />
        public T GetSetting<T>(string name)
        {
            string value;
            return Read().TryGetValue(name, out value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : default(T);
        }

        /// <inheritdoc />
        public void SaveSetting(string name, object value)
        {
            Dictionary<string, string> settings = Read();
            settings[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            File.WriteAllLines(_file, settings.Select(setting => setting.Key + "=" + setting.Value));
        }

        private Dictionary<string, string> Read()
        {
            return File.Exists(_file)
                ? File.ReadAllLines(_file).Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(setting => setting[0], setting => setting[1])
                : new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Shows the dialogs on the console; an empty answer means no or cancelled.
    /// </summary>
    public class ConsolePresentationService : IPresentationService
    {
        private readonly TextReader _input;
        private readonly TextWriter _output;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsolePresentationService"/> class.
        /// </summary>
        public ConsolePresentationService(TextReader input, TextWriter output)
        {
            _input = input;
            _output = output;
        }

        /// <inheritdoc />
        public BrowseFolderDialogResult ShowBrowseFolderDialog(string path)
        {
            _output.Write("Data directory (starting at " + path + "): ");
            string answer = _input.ReadLine();
            return new BrowseFolderDialogResult(!string.IsNullOrEmpty(answer), answer);
        }

        /// <inheritdoc />
        public void ShowError(string message)
        {
            _output.WriteLine("Error: " + message);
        }

        /// <inheritdoc />
        public bool ShowCreateCancelQuestion(string message)
        {
            _output.Write(message + " [y/N] ");
            string answer = _input.ReadLine();
            return !string.IsNullOrEmpty(answer) && answer.StartsWith("y", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// A plain view; a new one for each view-model.
    /// </summary>
    [Export(typeof(IDeploySettingsView))]
    [Export(typeof(ISecuritySettingsView))]
    [Export(typeof(IRemoveSettingsView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PlainView : IDeploySettingsView, ISecuritySettingsView, IRemoveSettingsView
    {
        /// <inheritdoc />
        public object DataContext { get; set; }
    }

    /// <summary>
    /// Prints the progress.
    /// </summary>
    public class ConsoleProgress : IPackageProgress
    {
        private readonly TextWriter _output;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsoleProgress"/> class.
        /// </summary>
        public ConsoleProgress(TextWriter output)
        {
            _output = output;
        }

        /// <inheritdoc />
        public bool IsErrorOccurred { get; set; }

        /// <inheritdoc />
        public bool IsSuccessfull { get; set; }

        /// <inheritdoc />
        public void ReportProgress(int percent, string message)
        {
            _output.WriteLine(percent.ToString().PadLeft(3) + "% " + message);
        }
    }
}
