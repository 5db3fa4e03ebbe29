/*
 * Contract for listing certificates, importing one from a file path, and creating a new
 * certificate.
 */
using Scada.Common.Deployment.Models;
using System.Collections.Generic;

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    internal interface ICertificateEngine
    {
        IEnumerable<Certificate> GetCertificates();

        Certificate ImportCertificate(string filePath);

        Certificate CreateCertificate();
    }
}
