/*
 * Caches cell-set and KPI query results keyed by cacheable MDX, and links a common cell-set
 * cacheable to a shared one. Each Get takes the same kind of cacheable that its matching Insert
 * stores under.
 */
using Pelvazo.Olap.Kpis;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.Olap
{
    public interface IQueryCache
    {
        IPelvazoCellSet GetCellSetResult(ICacheableMdx<IPelvazoCellSet> cellSetQuery);

        IKpiResult GetKpiResult(ICacheableMdx<IKpiResult> kpiQuery);

        void InsertCellSetResult(ICacheableMdx<IPelvazoCellSet> mdx, IPelvazoCellSet result);

        void InsertKpiResult(ICacheableMdx<IKpiResult> mdx, IKpiResult result);

        /// <summary>
        /// Pairs a common cacheable with a shared one; GetSharedCacheable returns the paired value
        /// for a common cacheable.
        /// </summary>
        void SetSharedCacheable(ICacheableMdx<IPelvazoCellSet> commonCacheable, ICacheableMdx<IPelvazoCellSet> sharedCacheable);

        ICacheableMdx<IPelvazoCellSet> GetSharedCacheable(ICacheableMdx<IPelvazoCellSet> commonCacheable);
    }
}
