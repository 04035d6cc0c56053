/*
 * Signals that a named venue lacks a connectivity protocol, using code OTS:00201 and keeping the
 * venue name and protocol in the exception data.
 */
using Volo.Abp;
using Microsoft.Extensions.Logging;
using Ralmezo.OTS.Common.Enums.Venue;

namespace Ralmezo.OTS.Common.Exceptions.Connectors;

public class UnsupportedProtocolException : BusinessException
{
    public UnsupportedProtocolException(string venueName, ConnectivityProtocol protocol)
        : base("OTS:00201", $"The venue '{venueName}' does not support the {protocol} protocol.", logLevel: LogLevel.Warning)
    {
        this.WithData("VenueName", venueName);
        this.WithData("Protocol", protocol);
    }
}
