/*
 * Cell-set query that always runs on the server, with no caching and no GUID normalization.
 */
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;

namespace GarmeFen.Resources.Olap.Mdx
{
	public class UncachedCellSetMdx : IMdx<IPelvazoCellSet>
	{
		public string CommandText { get; }

		public UncachedCellSetMdx(string commandText)
		{
			CommandText = commandText;
		}

		public IPelvazoCellSet GetResult(IAdomdQueryRunner queryRunner, string caller)
		{
			return queryRunner.GetCellSetResult(this, caller);
		}
	}
}
