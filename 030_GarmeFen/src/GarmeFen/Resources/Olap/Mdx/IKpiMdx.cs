/*
 * An MDX query that yields an IKpiResult and states the NumberFormat it wants.
 */
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;

namespace GarmeFen.Resources.Olap.Mdx
{
    public interface IKpiMdx : IMdx<IKpiResult>
    {
        NumberFormat DesiredFormat { get; }
    }
}
