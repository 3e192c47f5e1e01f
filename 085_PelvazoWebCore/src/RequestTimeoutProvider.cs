/*
 * A single-instance provider of the request execution timeout, read lazily from the httpRuntime
 * configuration section and set to 110 seconds when reading that section throws.
 */
using Pelvazo.Collections;
using Autofac.AttributeExtensions;
using System;
using System.Configuration;
using System.Web.Configuration;

namespace Pelvazo.Web.Core {
	[SingleInstance(As = new Type[] { typeof(IRequestTimeoutProvider) })]
	public class RequestTimeoutProvider : IRequestTimeoutProvider {
		public TimeSpan ExecutionTimeout() => _requestTimeout.Value;

		private static TimeSpan GetExecutionTimeout() =>
			TryGetHttpRuntimeSection()
				.Select(h => h.ExecutionTimeout)
				.Or<TimeSpan>(TimeSpan.FromSeconds(110));

		private static Maybe<HttpRuntimeSection> TryGetHttpRuntimeSection() {
			try {
				return ConfigurationManager.GetSection("system.web/httpRuntime") as HttpRuntimeSection;
			}
			catch {
				return Maybe.None<HttpRuntimeSection>();
			}
		}

		// Lazy computes the value on the first ExecutionTimeout call and reuses it afterwards.
		private readonly Lazy<TimeSpan> _requestTimeout = new Lazy<TimeSpan>(GetExecutionTimeout);
	}
}
