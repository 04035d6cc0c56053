// Replacements for members that .NET Framework 4.8 lacks and the add-in calls, written as C# 14
// extension members so the calls compile unchanged.
using System.Net;
using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    public enum HighDpiMode
    {
        SystemAware
    }

    public static class HighDpiModeExtensions
    {
        extension(Application)
        {
            /// <summary>.NET Framework takes its DPI awareness from the host's manifest, so no mode is set here.</summary>
            public static bool SetHighDpiMode(HighDpiMode highDpiMode) => false;
        }
    }
}

namespace System.Net.Http
{
    public static class HttpRequestExceptionExtensions
    {
        private static readonly Regex StatusPattern = new(@"^Response status code does not indicate success: (\d{3}) ");

        extension(HttpRequestException exception)
        {
            /// <summary>
            /// The response status that failed the request, read from the message that
            /// EnsureSuccessStatusCode writes on .NET Framework; null for any other exception, as
            /// .NET leaves it when no status was given.
            /// </summary>
            public HttpStatusCode? StatusCode
            {
                get
                {
                    var match = StatusPattern.Match(exception.Message);
                    return match.Success ? (HttpStatusCode)int.Parse(match.Groups[1].Value) : null;
                }
            }
        }
    }
}
