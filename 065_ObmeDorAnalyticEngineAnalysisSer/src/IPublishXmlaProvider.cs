/*
 * Produces the XMLA that publishes a model with its security, given the cube server version and
 * both sets of processing timestamps.
 */
using System;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IPublishXmlaProvider
    {
        string GetPublishXmla(IReadOnlyModel model, ModelSecurity security, Version cubeServerVersion, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, AccumulatedUpdatedTimestamps updatedTimestamps);
    }
}
