/*
 * Raises code OTS:00205 with the caller's message, which is also copied into the data.
 */
using Volo.Abp;
using Microsoft.Extensions.Logging;

namespace Ralmezo.OTS.Common.Exceptions.Core;

public class OperationNotSupportedException : BusinessException
{
    public OperationNotSupportedException(string message)
        : base("OTS:00205", message, logLevel: LogLevel.Warning)
    {
        this.WithData("Message", message);
    }
}
