/*
 * Runs an async delegate while AsyncLocalWarningCapturerSink routes Warning-or-higher log events
 * into a local StringBuilder, then returns the delegate's result together with the captured text
 * in a LogCaptureResult.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Logging
{
    public static class LogHelper
    {
		public static async Task<LogCaptureResult<T>> ExecuteAndCaptureLogs<T>(Func<CancellationToken, Task<T>> action, CancellationToken cancellationToken)
		{
			var logCaptureResult = new LogCaptureResult<T>();
			var logString = new StringBuilder();
			using (var logStringWriter = new StringWriter(logString, CultureInfo.InvariantCulture))
			{
				using (AsyncLocalWarningCapturerSink.CaptureInto(logStringWriter))
				{
					try
					{
						logCaptureResult.Result = await action(cancellationToken).ConfigureAwait(false);
					}
					finally
					{
						// This is read inside finally and before the capture scope is disposed, so
						// the text is recorded even when the action throws.
						logCaptureResult.LogOutput = logString.ToString();
					}
				}

				return logCaptureResult;
			}
		}

		public class LogCaptureResult<T>
		{
			public T Result { get; set; }

			public string LogOutput { get; set; } = string.Empty;
		}
	}
}
