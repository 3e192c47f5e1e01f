/*
 * A SageX3 table contract that also exposes the texts-to-translate column names.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ITextsToTranslate : ISageX3Table
    {
        ITextToTranslateColumns Columns { get; }
    }
}
