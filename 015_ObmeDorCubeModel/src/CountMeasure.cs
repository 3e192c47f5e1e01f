namespace ObmeDor.CubeModel;

/// <summary>
/// Counts the rows of a cube table; it has no column and no description, and is always visible.
/// </summary>
public class CountMeasure : ICubeMeasure
{
    public CountMeasure(CMeasureName name, CMeasureId id, CTableId cubeTableId, CLocalizedString caption)
    {
        Name = name;
        Id = id;
        TableId = cubeTableId;
        Caption = caption;
    }

    public CMeasureName Name { get; }
    public CMeasureId Id { get; }
    public CTableId TableId { get; }
    public CLocalizedString Caption { get; }
    public bool IsHidden => false;
}
