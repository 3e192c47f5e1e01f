/*
 * Empty route data with no values, no data tokens and no Web API route, reachable only through the
 * shared Instance because the constructor is private.
 */
namespace Pelvazo.Web.Core {
	public class NullRouteData : IRouteData {
		private NullRouteData() { }

		/// <summary>
		/// These are read-only views, so users of the shared instance cannot add entries.
		/// </summary>
		public System.Collections.Generic.IReadOnlyDictionary<string, object> Values { get; } = new System.Collections.ObjectModel.ReadOnlyDictionary<string, object>(new System.Collections.Generic.Dictionary<string, object>());
		public System.Collections.Generic.IReadOnlyDictionary<string, object> DataTokens { get; } = new System.Collections.ObjectModel.ReadOnlyDictionary<string, object>(new System.Collections.Generic.Dictionary<string, object>());
		public bool IsWebApiRoute { get { return false; } }

		public static readonly IRouteData Instance = new NullRouteData();
	}
}
