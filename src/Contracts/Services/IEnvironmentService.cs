namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Keeps the settings of the tool.
    /// </summary>
    public interface IEnvironmentService
    {
        /// <summary>Gets a setting; its default value when it was never saved.</summary>
        T GetSetting<T>(string name);

        /// <summary>Saves a setting.</summary>
        void SaveSetting(string name, object value);
    }
}
