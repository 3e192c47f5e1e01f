/*
 * Maps a given URL string to the help URL for a data source.
 */
namespace ObmeDor.UI.Models
{
    public interface IDataSourceHelpUrlBuilder
    {
        string HelpUrl(string url);
    }
}
