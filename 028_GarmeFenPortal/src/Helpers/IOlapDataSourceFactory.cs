/*
 * Creates an OlapDataSource from a data server cube configuration.
 */
using GarmeFen.Resources.DataSources;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Helpers
{
    public interface IOlapDataSourceFactory
    {
        OlapDataSource Create(DataServerCubeConfig config);
    }
}
