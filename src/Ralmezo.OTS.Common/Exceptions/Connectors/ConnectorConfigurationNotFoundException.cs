using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Connectors;

/// <summary>
/// Represents an exception that is thrown when a specific connector configuration cannot be found.
/// </summary>
public class ConnectorConfigurationNotFoundException : BusinessException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectorConfigurationNotFoundException"/> class.
    /// </summary>
    /// <param name="configId">The unique identifier of the missing connector configuration.</param>
    public ConnectorConfigurationNotFoundException(Guid configId)
        : base("OTS:00103", $"The connector configuration with ID '{configId}' was not found.", logLevel: LogLevel.Warning)
    {
        // The id is stored as a Guid value in Data, not as text.
        this.WithData("ConfigurationId", configId);
    }
}
