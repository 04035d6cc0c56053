/*
 * Reports a configuration parameter outside its valid range under code OTS:00211, with the
 * parameter name kept in the data.
 */
using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Core;

public class ConfigurationParameterOutOfRangeException : BusinessException
{
    public ConfigurationParameterOutOfRangeException(string parameterName)
        : base("OTS:00211", $"The configuration parameter '{parameterName}' is outside its valid range.", logLevel: LogLevel.Warning)
    {
        this.WithData("ParameterName", parameterName);
    }

    /// <summary>
    /// ABP's third argument is details, so the caller's message becomes Details while Message stays
    /// the fixed range text.
    /// </summary>
    public ConfigurationParameterOutOfRangeException(string parameterName, string message)
        : base("OTS:00211", $"The configuration parameter '{parameterName}' is outside its valid range.", message, logLevel: LogLevel.Warning)
    {
        this.WithData("ParameterName", parameterName);
    }
}
