/*
 * Builds the names of lookup foreign-key columns used for a cube relationship's history handling.
 * Each name is a fixed marker joined to either the relationship's default-culture name or its
 * inference column's database name, then cut by Truncate to 80 characters. Registered as a single
 * shared instance behind IHistoryRelationshipLookupColumnNames.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
[SingleInstance(As = [typeof(IHistoryRelationshipLookupColumnNames)])]
public class HistoryRelationshipLookupColumnNames : IHistoryRelationshipLookupColumnNames
{
    private const int MaxNameLength = 80;
    private const string RevisionFkColumnPrefix = "Pelvazo_RevFK_";
    private const string CompensatingFkColumnName = "Pelvazo_Compensating_FK";
    private const string SnapshotDateFkColumnPrefix = "Pelvazo_InfDateFK_";
    
    public string GetRevisionColumnName(ICubeRelationship relationship)
    {
        return (RevisionFkColumnPrefix + relationship.Name.DefaultCultureValue).Truncate(MaxNameLength);
    }

    public string GetSnapshotDateColumnName(ICubeRelationship relationship)
    {
        // A null inference column concatenates as an empty string, leaving just the prefix.
        return (SnapshotDateFkColumnPrefix + relationship.HistoryRevisionInferenceColumn?.DatabaseName)
            .Truncate(MaxNameLength);
    }

    public string GetCompensatingColumnName(ICubeRelationship relationship)
    {
        // No separator is inserted, so a relationship named Sales gives
        // Pelvazo_Compensating_FKSales.
        return (CompensatingFkColumnName + relationship.Name.DefaultCultureValue).Truncate(MaxNameLength);
    }
}
}
