/*
 * Maps column ids to data info for a step. Columns is nullable and has no default, so readers must
 * handle null.
 */
namespace ObmeDor.SerializationModel;

public class SStepDataInfo
{
    public IList<SColumnDataInfoMapping>? Columns { get; set; }
}

public class SColumnDataInfoMapping
{
    public SColumnDataInfoMapping(SColumnId columnId, SColumnDataInfo dataInfo)
    {
        this.ColumnId = columnId;
        this.DataInfo = dataInfo;
    }
    
    public SColumnId ColumnId { get; set; }
    
    public SColumnDataInfo DataInfo { get; set; }
}
