/*
 * Collects candidate WebEngine data directories from the machine registry. Each value under the
 * DataDir key in HKEY_LOCAL_MACHINE whose name begins with "ProgramData_" and holds a non-empty
 * string yields that path with "WebEngine" appended. A missing key gives an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    class ApplicationDirectoryList : IApplicationDirectoryList
    {
        public IEnumerable<string> GetList()
        {
            var directoryList = new List<string>();

            // Handle new directory structure
            RegistryKey dataDirKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DRABEVAN\DataDir");
            if (dataDirKey != null)
            {
                var ValueList = dataDirKey.GetValueNames().Where(x => x.StartsWith("ProgramData_")).ToList();
                foreach (var ValueName in ValueList)
                {
                    // Values that are not strings become null through "as" and are skipped.
                    string DataDir = dataDirKey.GetValue(ValueName) as string;
                    if (!string.IsNullOrEmpty(DataDir))
                    {
                        directoryList.Add(Path.Combine(DataDir, "WebEngine"));
                    }
                }
                dataDirKey.Dispose();
            }

            return directoryList;
        }
    }
}
