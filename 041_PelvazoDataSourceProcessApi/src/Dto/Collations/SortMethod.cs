/*
 * Sort settings: binary or dictionary ordering, plus case and accent sensitivity flags.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto.Collations
{
    public class SortMethod
    {
        public SortMethodType Type { get; set; }
        public bool CaseSensitive { get; set; }
        public bool AccentSensitive { get; set; }
    }
}
