/*
 * Holds the settings of a measure over one cube column. The values are fixed at construction and
 * exposed read-only with no checks, so null arguments are kept as they are.
 */
namespace ObmeDor.CubeModel;

/// <summary>
/// Aggregates one column of a cube table. Description may be null.
/// </summary>
public class CColumnMeasure : ICubeMeasure
{
    /// <summary>
    /// identifier is stored as Id and cubeColumn as Column; the other arguments keep their names.
    /// </summary>
    public CColumnMeasure(CMeasureName name, CMeasureId identifier, CColumn cubeColumn, CMeasureAggregationType aggregationType,
        string formatString, bool isHidden, CLocalizedString caption, CLocalizedString description)
    {
        Name = name;
        Id = identifier;
        Column = cubeColumn;
        AggregationType = aggregationType;
        FormatString = formatString;
        IsHidden = isHidden;
        Caption = caption;
        Description = description;
    }

    public CMeasureName Name { get; }
    public CMeasureId Id { get; }
    public CColumn Column { get; }
    public CMeasureAggregationType AggregationType { get; }
    public string FormatString { get; }
    public bool IsHidden { get; }
    public CLocalizedString Caption { get; }
    public CLocalizedString Description { get; }
}
