/*
 * The two orderings a SortMethod can name: Binary or Dictionary.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Collations
{
    public enum SortMethodType
    {
        Binary,
        Dictionary
    }
}
