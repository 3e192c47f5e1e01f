/*
 * Pairs a pipeline's id and display name with its real-time support outcome, flagging the second
 * match case as unsupported.
 */
using ObmeDor.Core.DomainModel;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.RealTime;

internal record PipelineRealTimeSupport(DomainObjectId PipelineId, string DisplayName, IRealTimeSupport RealtimeSupport)
{
  public bool IsUnsupported => RealtimeSupport.Match(_ => false, _ => true, _ => false);
}
