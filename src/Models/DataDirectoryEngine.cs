#region Using Directives

using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

using NLog;

using Scada.WebEngine.DeploymentTool.Deployment.Properties;

#endregion

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// Manages the data directory of the Scada Web Engine.
    /// </summary>
    [Export(typeof(IDataDirectoryEngine))]
    internal class DataDirectoryEngine : IDataDirectoryEngine
    {
        /// <summary>
        /// Validation log
        /// </summary>
        private static readonly Logger ValidationLogger = LogManager.GetLogger("ValidationLogger");

        /// <summary>
        /// File extension which are ignored during validation of a data directory.
        /// </summary>
        private static readonly string[] IgnoredFileExtensions = new[] { ".webx", ".log" };

        /// <summary>
        /// Checks if the data directory is valid. Validation includes verification of the directory and rights.
        /// </summary>
        /// <param name="dataDirectoryPath">
        /// The path of the data directory to validate.
        /// </param>
        /// <returns>
        /// Returns <see cref="bool.True"/> if the data directory is valid; otherwise <see cref="bool.False"/>.
        /// </returns>
        public bool IsDataDirectoryValid(string dataDirectoryPath)
        {
            try
            {
                // Directory does not exist.
                if (!Directory.Exists(dataDirectoryPath))
                {
                    ValidationLogger.Error(Resources.DataDirectoryEngine_DirectoryDoesNotExist);
                    return false;
                }

                // Directory not empty
                if (Directory.GetFiles(dataDirectoryPath).Any(x => !IgnoredFileExtensions.Contains(Path.GetExtension(x).ToLower()))
                     || Directory.GetDirectories(dataDirectoryPath).Length != 0)
                {
                    ValidationLogger.Warn(Resources.DataDirectoryEngine_DirectoryNotEmpty);
                }
            }
            catch (Exception e)
            {
                throw new DataDirectoryException(Resources.DataDirectoryEngine_AccessFailed, e);
            }
            return true;
        }
    }
}
