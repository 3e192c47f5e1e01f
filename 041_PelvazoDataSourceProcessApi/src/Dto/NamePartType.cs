/*
 * Tags each NamePart in a lookup's name and caption lists.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public enum NamePartType
    {
        Fixed, Name, Caption
    }
}
