using ObmeDor.UI.Controllers.Helper;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Helper.Preview
{
    [SingleInstance(As = new[] { typeof(IPreviewDownloadColumnsSorter) })]
	public class PreviewDownloadColumnsSorter : IPreviewDownloadColumnsSorter
	{
		// Requested columns come first in the order given, ignoring unknown names; all remaining
		// schema columns follow in schema order.
		public IReadOnlyList<int> GetColumnsOrder(IDataTableSchema previewSchema, IEnumerable<string> columns)
		{
			var ordinals = new List<int>();
			// Duplicate requested names land only once.
			var visited = new HashSet<int>();

			columns.ForEach(c =>
				{
				    if (previewSchema.HasColumn(c))
				    {
				        var ordinal = previewSchema.Ordinal(c);
				        ordinals.Add(ordinal);
				        visited.Add(ordinal);
				    }
				});

			previewSchema.Columns.ForEach(c =>
				{
					var ordinal = previewSchema.Ordinal(c.ColumnName);

                    if (!visited.Contains(ordinal))
					{
						ordinals.Add(ordinal);
						visited.Add(ordinal);
					}
				});

			return ordinals;
		}
	}
}
