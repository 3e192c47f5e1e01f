using Serilog.Core;
using Serilog.Events;
using System;
using System.IO;
using System.Threading;
using Pelvazo.Utilities;
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Logging
{
	/// <summary>
	/// Intercepts Serilog events and writes the Warning or higher into an async local string writer that has been configured
	/// by <seealso cref="LogHelper.ExecuteAndCaptureLogs{T}"/>.<br/>
	/// NOTE: Since this targets the async local means that nothing else can be run within the async local or it will not be captured
	/// </summary>
	public class AsyncLocalWarningCapturerSink : ILogEventSink
	{
		/// <summary>
		/// Each async flow sees its own writer, so captures in concurrent tasks stay separate; null
		/// means nothing is being captured.
		/// </summary>
		private static readonly AsyncLocal<StringWriter> MessageWriter = new AsyncLocal<StringWriter>();

		public void Emit(LogEvent logEvent)
		{
			//Ignore if not within async local or the level is less than warning
			if (MessageWriter.Value == null || logEvent.Level < LogEventLevel.Warning)
				return;

			// Messages are written with no separator, so consecutive warnings run together in the
			// output.
			MessageWriter.Value.Write(logEvent.RenderMessage());;

			if (logEvent.Exception != null)
				MessageWriter.Value.Write(Environment.NewLine + logEvent.Exception.GetTextVerbose());
		}

		public static IDisposable CaptureInto(StringWriter writer)
		{
			MessageWriter.Value = writer;
			// Disposing clears the writer for this flow only; a nested capture would reset an
			// outer one to null too.
			return Disposable.Create(() => MessageWriter.Value = null);
		}
	}
}
