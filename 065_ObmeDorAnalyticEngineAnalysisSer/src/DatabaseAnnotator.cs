/*
 * Writes and reads bookkeeping annotations through AMO. The owner id and cube version go on the
 * database's first data source, and the last-processed time and warnings flag go on the database
 * itself. Each setter ends with Update so the change is sent to the server.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices;

using Microsoft.AnalysisServices;
using System;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;

public class DatabaseAnnotator : IDatabaseAnnotator
{
    public const string CubeVersionAnnotationKey = "Pelvazo.AnalysisServicesCubeVersion";
    public const string TimestampsAnnotationKey = "Pelvazo.LatestCreatedTimes";
    public const string PelvazoPublishedAnnotationKey = "PelvazoPublishedByModel";

    private const string BlankConnectionString = "provider=";
    private const string DefaultDataSourceName = "Default Data Source";

    public void CreateDataSourceWithPelvazoAnnotation(Database db, IReadOnlyDatabaseOwner databaseOwner)
    {
        var ds = db.DataSources.AddNew(DefaultDataSourceName);
        // The data source gets a connection string naming only an empty provider, and it is used
        // here as a carrier for the owner and cube-version annotations.
        ds.ConnectionString = BlankConnectionString;
        ds.Annotations.Add(AnnotationNames.PelvazoCreatedByModelAnnotation, databaseOwner.Id.ToString());
        ds.Annotations.Add(CubeVersionAnnotationKey, AnalysisServicesCubeVersions.LatestVersion.ToString());
        ds.Update();
    }

    public void UpdatePelvazoAnnotationOnDataSource(Database db, IReadOnlyDatabaseOwner databaseOwner)
    {
        // This requires at least one data source, such as the one
        // CreateDataSourceWithPelvazoAnnotation adds. The getter below checks for that case and
        // returns null instead.
        var ds = db.DataSources[0];
        ds.Annotations.SetText(AnnotationNames.PelvazoCreatedByModelAnnotation, databaseOwner.Id.ToString());
        // Removes the published marker, so afterwards only the created-by-model annotation names
        // the owner.
        ds.Annotations.Remove(PelvazoPublishedAnnotationKey);
        ds.Update();
    }

    public Annotation GetPelvazoAnnotationOnDataSource(Database db)
    {
        if (!db.DataSources.Any())
        {
            return null;
        }

        return db.DataSources[0].Annotations.Find(AnnotationNames.PelvazoCreatedByModelAnnotation);
    }

    public void SetLastProcessedTime(Database db, DateTime time)
    {
        // The "O" round-trip format keeps full precision and the DateTime kind, so the text parses
        // back to the same value.
        var lastProcessedTimeAnnotation = time.ToString("O"); // ISO 8601 round trip strings
        db.Annotations.SetText(AnnotationNames.LastProcessedAnnotationName, lastProcessedTimeAnnotation);
        db.Update();
    }

    public void SetWarehouseProcessedWithWarnings(Database db, bool warehouseProcessedWithWarnings)
    {
        // Stored as the text bool.ToString gives, that is "True" or "False".
        db.Annotations.SetText(AnnotationNames.WarehouseProcessedWithWarnings, warehouseProcessedWithWarnings.ToString());
        db.Update();
    }
}
