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
            RegistryKey RK = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DRABEVAN\DataDir");
            if (RK != null)
            {
                var ValueList = RK.GetValueNames().Where(x => x.StartsWith("ProgramData_")).ToList();
                foreach (var ValueName in ValueList)
                {
                    string DataDir = RK.GetValue(ValueName) as string;
                    if (!string.IsNullOrEmpty(DataDir))
                    {
                        directoryList.Add(Path.Combine(DataDir, "WebEngine"));
                    }
                }
                RK.Dispose();
            }

            return directoryList;
        }
    }
}
