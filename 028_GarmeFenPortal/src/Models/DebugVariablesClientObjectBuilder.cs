/*
 * Builds the DebugVariables client object: an anonymous object listing the profiling types the
 * profiler handler supports.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Profiling;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models
{
	/// <summary>
	/// Registered per dependency and not under its implemented interfaces.
	/// </summary>
	[InstancePerDependency(AsImplementedInterfaces = false)]
	public class DebugVariablesClientObjectBuilder: IClientObjectBuilder
	{
		private readonly IProfilerHandler _profilerHandler;

		public DebugVariablesClientObjectBuilder(IProfilerHandler profilerHandler)
		{
			_profilerHandler = profilerHandler;
		}

		public string Id => "DebugVariables";
		/// <summary>
		/// No cache dependency and an empty cache key, with sliding expiry.
		/// </summary>
		public PelvazoCacheDependency CacheDependency => null;
		public CacheExpireType CacheExpireType => CacheExpireType.Sliding;
		public string CacheKey => string.Empty;

		/// <summary>
		/// Reads SupportedTypes on each call; this builder keeps nothing between calls.
		/// </summary>
		public object Build()
		{
			return new
			{
				SupportedProfilingTypes = SupportedProfilingTypes()
			};
		}

		public bool OverridesExisting => true;

		private IEnumerable<ProfilingType> SupportedProfilingTypes()
		{
			return _profilerHandler.SupportedTypes;
		}
	}
}
