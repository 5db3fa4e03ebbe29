// Replacement for Scada.Common.Deployment's models (that library can't be had here).
using Scada.Common.Deployment.Contracts.Models;

namespace Scada.Common.Deployment.Models
{
    /// <summary>
    /// A certificate, known by its subject.
    /// </summary>
    public class Certificate
    {
        private readonly string _subject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Certificate"/> class.
        /// </summary>
        public Certificate(string subject)
        {
            _subject = subject;
        }

        /// <summary>
        /// Gets the subject name of the certificate.
        /// </summary>
        public string GetSubjectName()
        {
            return _subject;
        }
    }

    /// <summary>
    /// A Web Deploy package of the web application.
    /// </summary>
    public class Package : IPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Package"/> class.
        /// </summary>
        public Package(string name, string path, string version)
        {
            Name = name;
            Path = path;
            Version = version;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public string Path { get; }

        /// <inheritdoc />
        public string Version { get; }
    }

    /// <summary>
    /// A parameter of a package deployment.
    /// </summary>
    public class PackageParameter : IPackageParameter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageParameter"/> class.
        /// </summary>
        public PackageParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public string Value { get; }
    }

    /// <summary>
    /// The result of a deployment or its removal.
    /// </summary>
    public class DeploymentResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentResult"/> class.
        /// </summary>
        public DeploymentResult(int errors)
        {
            Errors = errors;
        }

        /// <summary>
        /// Gets the number of errors.
        /// </summary>
        public int Errors { get; }
    }
}
