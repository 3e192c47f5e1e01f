/*
 * A SageX3 table contract that also exposes the dimension column names.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface IDimensions : ISageX3Table
    {
        IDimensionsColumns Columns { get; }
    }
}
