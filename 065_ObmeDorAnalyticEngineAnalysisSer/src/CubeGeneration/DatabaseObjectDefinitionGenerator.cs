/*
 * Builds the server database definition for a published model. The database generator turns the
 * model, its security, the server version, the processing timestamps, the cube configuration and
 * the warehouse connection into a database object. The canonicalizer then normalizes that object,
 * and the result is wrapped in a DatabaseObjectDefinition. Both collaborators are injected once
 * and only read afterwards.
 */
using System;
using ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;

internal class DatabaseObjectDefinitionGenerator : IDatabaseObjectDefinitionGenerator
{
    private readonly IDatabaseGenerator databaseGenerator;
    private readonly IDatabasePublishCanonicalizer databasePublishCanonicalizer;

    public DatabaseObjectDefinitionGenerator(IDatabaseGenerator databaseGenerator,
        IDatabasePublishCanonicalizer databasePublishCanonicalizer)
    {
        this.databaseGenerator = databaseGenerator;
        this.databasePublishCanonicalizer = databasePublishCanonicalizer;
    }

    public DatabaseObjectDefinition Generate(IReadOnlyModel model,
        IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security, Version cubeServerVersion,
        CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
        AccumulatedUpdatedTimestamps updatedTimestamps,
        ICubeConfiguration cubeConfiguration,
        IWarehouseConnectionInfo warehouseConnectionInfo)
    {
        var database = databaseGenerator.Generate(model, modelVersionProvider, security, cubeServerVersion,
            cubeLastProcessedTimestamps, updatedTimestamps, cubeConfiguration, warehouseConnectionInfo);

        // The return value of Canonicalize is not used, so any effect it has lands on the database
        // object itself. It runs before wrapping, so the returned definition carries the canonical
        // form.
        databasePublishCanonicalizer.Canonicalize(database);

        return new DatabaseObjectDefinition { Database = database };
    }
}
