/*
 * Serves the lists behind a chained connection picker, all through ConnectionPresenter and
 * returned as JSON key/value pairs. A data source id from the first list selects the catalogs. The
 * same id plus a catalog name selects the cubes, optionally limited to native cubes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
  [TypeScriptService]
  public class ConnectionsController: Controller
  {
    #region Fields
    private readonly ConnectionPresenter _connectionPresenter;
    #endregion

    #region Constructors

    public ConnectionsController(ConnectionPresenter connectionPresenter)
    {
      _connectionPresenter = connectionPresenter ?? throw new ArgumentNullException(nameof(connectionPresenter));
    }
    #endregion

    public JsonNetResult<IEnumerable<KeyValuePair<String, String>>> RetrieveDataSourceList()
    {
      // Only a LocalizedException is turned into an empty list, so the picker shows no data
      // sources instead of failing; any other exception still propagates.
      try
      {
        return JsonNetResult.Create(_connectionPresenter.DataSources().AsEnumerable());
      }
      catch (LocalizedException)
      {
        return JsonNetResult.Create(Enumerable.Empty<KeyValuePair<String, String>>());
      }
    }

    /// <summary>
    /// No exception handling here, so a failure looking up the databases for this id reaches the
    /// caller unchanged.
    /// </summary>
    public JsonNetResult<IEnumerable<KeyValuePair<String, String>>> RetrieveCatalogList(Guid dataSourceId)
      => JsonNetResult.Create(_connectionPresenter.Databases(dataSourceId).AsEnumerable());

    /// <summary>
    /// selectedCatalogName and nativeCubesOnly pass straight through to the presenter, which
    /// decides how they filter the cubes.
    /// </summary>
    public JsonNetResult<IEnumerable<KeyValuePair<String, String>>> RetrieveCubeList(Guid dataSourceId, String selectedCatalogName, 
                                                                                     Boolean nativeCubesOnly)
      => JsonNetResult.Create(_connectionPresenter.Cubes(dataSourceId, selectedCatalogName, nativeCubesOnly).AsEnumerable());
  }
}
