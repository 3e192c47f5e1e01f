/*
 * Names the language, number, message and chapter columns of the local menu table.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ILocalMenuColumns
    {
        DomainColumnName Language { get; }
        DomainColumnName Number { get; }
        DomainColumnName Message { get; }
        DomainColumnName Chapter { get; }
    }
}
