namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// The result of the folder dialog.
    /// </summary>
    public class BrowseFolderDialogResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseFolderDialogResult"/> class.
        /// </summary>
        public BrowseFolderDialogResult(bool isValid, string selectedDirectoryPath)
        {
            IsValid = isValid;
            SelectedDirectoryPath = selectedDirectoryPath;
        }

        /// <summary>Gets a value indicating whether a folder was chosen.</summary>
        public bool IsValid { get; }

        /// <summary>Gets the chosen folder.</summary>
        public string SelectedDirectoryPath { get; }
    }
}
