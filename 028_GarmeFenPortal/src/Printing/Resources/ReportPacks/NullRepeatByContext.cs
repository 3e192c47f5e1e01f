/*
 * Stands in when no repeat-by applies: diagnostics do nothing, and it yields no filter components
 * and no captions.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public class NullRepeatByContext : IRepeatByContext
	{
		public void RunDiagnostics(ICubeConnectionInfo connection)
		{
		}

		public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
		{
			yield break;
		}

		public IEnumerable<string> Captions
		{
			get
			{
				yield break;
			}
		}
	}
}
