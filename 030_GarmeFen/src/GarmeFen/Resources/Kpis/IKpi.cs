/*
 * A filterable KPI with a localizable name, a gauge style reference, a cube connection and a
 * numeric-display flag. Evaluate returns an IKpiRenderable, which exposes an IKpi in turn.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.Kpis
{
    public interface IKpi : IFilterable
    {
        LocalizableString Name { get; set; }
        ResourceReference<GaugeStyle> GaugeStyle { get; }
        ICubeConnectionInfo Connection { get; }

        IKpiRenderable Evaluate();

        bool ShowNumeric { get; set; }
    }
}
