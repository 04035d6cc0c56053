/*
 * Reports a required configuration parameter that is missing or invalid, using code OTS:00204 and
 * keeping the parameter name in the data.
 */
using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Core;

public class MissingConfigurationParameterException : BusinessException
{
    public MissingConfigurationParameterException(string parameterName)
        : base("OTS:00204", $"The required configuration parameter '{parameterName}' is missing or invalid.", logLevel: LogLevel.Warning)
    {
        this.WithData("ParameterName", parameterName);
    }
}
