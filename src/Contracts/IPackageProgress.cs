namespace Scada.WebEngine.DeploymentTool.Contracts
{
    /// <summary>
    /// Receives the progress of a validation, deployment or removal.
    /// </summary>
    public interface IPackageProgress
    {
        /// <summary>
        /// Gets or sets a value indicating whether an error occurred.
        /// </summary>
        bool IsErrorOccurred { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation succeeded.
        /// </summary>
        bool IsSuccessfull { get; set; }

        /// <summary>
        /// Reports the progress in percent with a message.
        /// </summary>
        void ReportProgress(int percent, string message);
    }
}
