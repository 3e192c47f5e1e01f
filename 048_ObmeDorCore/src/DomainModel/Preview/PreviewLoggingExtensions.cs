/*
 * Adds a logger extension that writes, at debug level, which preview location is being read and
 * from which source.
 */
using Serilog;

namespace ObmeDor.Core.DomainModel.Preview;

internal static class PreviewLoggingExtensions
{
    public static void LogPreviewSource(this ILogger logger, PreviewLocation location, PreviewSource source) 
        => logger.Debug("Previewing {PreviewLocation} data from {PreviewSource}", location, source);
}
