namespace Scada.WebEngine.DeploymentTool.Contracts.Views
{
    /// <summary>
    /// A wizard view that can go on to the next page by itself.
    /// </summary>
    public interface IAutoNextView
    {
    }
}
