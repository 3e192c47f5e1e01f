using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

/// <summary>
/// What <see cref="OnDemandRefreshPipelineController.OnDemandRefreshReasons"/> answers for one pipeline: the
/// reasons it can't be refreshed on demand and the reasons it would be passed over.
/// </summary>
[UsedInTypeScript]
public record PipelineOnDemandRefreshSupportSummary(
    IEnumerable<UnsupportedOnDemandRefreshViewModelReason> UnsupportedReasons,
    IEnumerable<SkipOnDemandRefreshViewModelReason> SkipReasons);
