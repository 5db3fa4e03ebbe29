namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Shows dialogs to the user.
    /// </summary>
    public interface IPresentationService
    {
        /// <summary>Lets the user choose a folder, starting at the path.</summary>
        BrowseFolderDialogResult ShowBrowseFolderDialog(string path);

        /// <summary>Shows an error message.</summary>
        void ShowError(string message);

        /// <summary>Asks a question; returns true when the user chose to create.</summary>
        bool ShowCreateCancelQuestion(string message);
    }
}
