/*
 * Adds ILogger extensions that attach context properties conditionally, or swap in a logger that
 * discards output, based on a feature switch, a null check or an optional delegate.
 */
using Serilog;
using Serilog.Core;
using System;
using Pelvazo.FeatureSwitching;


namespace GarmeFen.Core.Logging
{
	public static class LoggingExtensions
	{
		public static ILogger WhenEnabled(this ILogger logger, FeatureSwitch featureSwitch)
		{
			// When the switch is off, Logger.None silently drops everything written through the
			// returned logger.
			return featureSwitch.Enabled ? logger.ForContext("FeatureSwitch", featureSwitch.Key) : Logger.None;
		}

		public static ILogger ForSupportOnly(this ILogger logger)
		{
			return logger.ForContext("IsSupportOnly", true);
		}

		public static ILogger ForContextIfNotNull(this ILogger logger, string propertyName, object value, bool destructureObjects = false)
		{
			return value == null ? logger : logger.ForContext(propertyName, value, destructureObjects);
		}

		public static ILogger TryEnrich(this ILogger logger, Func<ILogger, ILogger> addLogConext)
		{
			// A null delegate, or one that returns null, leaves the original logger in use.
			return addLogConext?.Invoke(logger) ?? logger;
		}
	}
}
