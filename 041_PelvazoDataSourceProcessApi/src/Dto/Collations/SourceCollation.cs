/*
 * Collation of a source, expressed only through its SortMethod.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Collations
{
    public class SourceCollation
    {
        public SortMethod SortMethod { get; set; }
    }
}
