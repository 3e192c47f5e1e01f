/*
 * A SageX3 table contract that also exposes the local menu column names.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ILocalMenus : ISageX3Table
    {
        ILocalMenuColumns Columns { get; }
    }
}
