/*
 * Produces the XMLA that alters a published database to match a model. It builds a database alter
 * generator and runs it with the model, security, cube server version and timestamp sets. It also
 * passes the warehouse connection, version provider and cube configuration held since
 * construction, then serializes the generated object to a string. Those held collaborators are
 * shared by every call, while model, security, version and timestamps are supplied per publish.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class AnalysisServicesPublishXmlaProvider : IPublishXmlaProvider
    {
        [NotNull] private readonly IWarehouseConnectionInfo warehouseConnectionInfo;
        [NotNull] private readonly IPublishedModelVersionProvider modelVersionProvider;
        [NotNull] private readonly ICubeConfiguration cubeConfiguration;
        [NotNull] private readonly IAlterGeneratorBuilder alterGeneratorBuilder;

        public AnalysisServicesPublishXmlaProvider(IWarehouseConnectionInfo warehouseConnectionInfo, IPublishedModelVersionProvider modelVersionProvider, ICubeConfiguration cubeConfiguration, IAlterGeneratorBuilder alterGeneratorBuilder)
        {
            this.warehouseConnectionInfo = warehouseConnectionInfo;
            this.modelVersionProvider = modelVersionProvider;
            this.cubeConfiguration = cubeConfiguration;
            this.alterGeneratorBuilder = alterGeneratorBuilder;
        }

        /// <summary>
        /// A fresh alter generator is built on every call, so no generator state carries from one
        /// publish into the next.
        /// </summary>
        [NotNull]
        public string GetPublishXmla([NotNull] IReadOnlyModel model, [NotNull] ModelSecurity security, [NotNull] Version cubeServerVersion, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, [NotNull] AccumulatedUpdatedTimestamps updatedTimestamps)
        {
            return SerializationHelper.Serialize(alterGeneratorBuilder.BuildDatabaseAlterGenerator()
                                        .Generate(model, modelVersionProvider, security, cubeServerVersion, cubeLastProcessedTimestamps, updatedTimestamps, cubeConfiguration, warehouseConnectionInfo));
        }
    }
}
