using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.MigrationAssistant.CubeXpress;

namespace ObmeDor.MigrationAssistant
{
    /// <summary>Names a CubeXpress staging table by its schema and table in the source.</summary>
    public interface IStagingTableIdToNamedTableIdConverter
    {
        CxTableId Convert(StagingTableId stagingTableId);
    }
}
