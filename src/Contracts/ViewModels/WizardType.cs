namespace Scada.WebEngine.DeploymentTool.Contracts.ViewModels
{
    /// <summary>
    /// The kinds of wizard.
    /// </summary>
    public enum WizardType
    {
        Deploy,
        Remove
    }
}
