/*
 * Checks that DeploySettings validates each of its three string properties as soon as it is set,
 * reporting the localized resource message for a rejected value. Also checks that values stored
 * through an IEnvironmentService are read back by a second instance on the same service, with
 * MemoryEnvironmentService as the store both instances share.
 */
using System.Collections.Generic;
using System.Linq;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Xunit;

namespace Scada.WebEngine.DeploymentTool.Deployment.Tests
{
    public class DeploySettingsTests
    {
        /// <summary>
        /// In-memory settings store: a name never saved reads as default(T), so null for strings,
        /// and a value saved as another type throws on the cast when read.
        /// </summary>
        private class MemoryEnvironmentService : IEnvironmentService
        {
            private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

            public T GetSetting<T>(string name)
            {
                object value;
                return _settings.TryGetValue(name, out value) ? (T)value : default(T);
            }

            public void SaveSetting(string name, object value)
            {
                _settings[name] = value;
            }
        }

        /// <summary>
        /// Each row gives the property, the value to set and the resource name of the one expected
        /// error, or null when the value must be accepted; for example "db" passes as a host name
        /// while "connector_1" is rejected.
        /// </summary>
        [Theory]
        [InlineData("ApplicationName", "app1", null)]
        [InlineData("ApplicationName", "", "Validation_ApplicationNameRequired")]
        [InlineData("ApplicationName", "app/1", "Validation_ApplicationNameInvalid")]
        [InlineData("ConnectorHostName", "connector.local", null)]
        [InlineData("ConnectorHostName", "db", null)]
        [InlineData("ConnectorHostName", "", "Validation_ConnectorHostNameRequired")]
        [InlineData("ConnectorHostName", "connector_1", "Validation_ConnectorHostNameInvalid")]
        [InlineData("ConnectorHostName", "connector-of-the-plant-net_", "Validation_ConnectorHostNameInvalid")]
        [InlineData("DataDirectoryPath", @"C:\ProgramData\Web Data", null)]
        [InlineData("DataDirectoryPath", "", "Validation_DirectoryPathRequired")]
        [InlineData("DataDirectoryPath", "/var/web|data", "Validation_DirectoryPathInvalid")]
        public void EachPropertyIsRequiredAndMustMatchItsPattern(string property, string value, string expectedError)
        {
            var settings = new DeploySettings(new MemoryEnvironmentService());

            // Setting through reflection lets one test cover all three properties; a property name
            // that does not exist makes GetProperty return null and this call throw.
            typeof(DeploySettings).GetProperty(property).SetValue(settings, value);

            // No Validate call comes first, so the rows pass only if the setter itself records the
            // errors.
            var errors = settings.GetErrors(property).Cast<string>().ToList();
            if (expectedError == null)
            {
                Assert.Empty(errors);
            }
            else
            {
                // Exactly one message is expected, the resource text looked up by name.
                Assert.Equal(new[] { Resources.ResourceManager.GetString(expectedError) }, errors);
            }
        }

        [Fact]
        public void SettingsSavedByOneAreReadBackByTheNext()
        {
            var environment = new MemoryEnvironmentService();
            var first = new DeploySettings(environment);
            first.ApplicationName = "app1";
            first.ConnectorHostName = "connector.local";
            first.DataDirectoryPath = "/srv/web";

            var next = new DeploySettings(environment);

            Assert.Equal("app1", next.ApplicationName);
            Assert.Equal("connector.local", next.ConnectorHostName);
            Assert.Equal("/srv/web", next.DataDirectoryPath);
            // Validate also succeeding shows that the values read back pass every property's
            // rules.
            Assert.True(next.Validate());
        }
    }
}
