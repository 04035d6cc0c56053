using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Connectors;

/// <summary>
/// Represents an exception that is thrown when a specific connector configuration is disabled.
/// </summary>
public class ConnectorConfigurationDisabledException : BusinessException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectorConfigurationDisabledException"/> class.
    /// </summary>
    /// <param name="configId">The unique identifier of the disabled connector configuration.</param>
    public ConnectorConfigurationDisabledException(Guid configId)
        : base("OTS:00104", $"The connector configuration with ID '{configId}' is disabled and cannot be used.", logLevel: LogLevel.Warning)
    {
        // The id is also kept in Data, so it can be read without parsing the message.
        this.WithData("ConfigurationId", configId);
    }
}
