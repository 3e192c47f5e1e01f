/*
 * Holds a nullable search filter, which stays settable, and a filter type fixed at construction.
 */
namespace Pelvazo.Olap.Adomd;

public class Search
{
    public Search(string? filter, FilterType filterType)
    {
        Filter = filter;
        FilterType = filterType;
    }

    public string? Filter { get; set; }

    public FilterType FilterType { get; private set; }
}
