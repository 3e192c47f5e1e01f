/*
 * Declares two ways to count data sources: the active ones, or those in a given list.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Licensing
{
    public interface IDataSourceCountProvider
    {
        int CountActiveDataSources();
        int CountDataSources(IReadOnlyList<ResourceProperties> dataSources);
    }
}
