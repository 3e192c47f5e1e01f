/*
 * Decides whether a cube connection can be queried by asking the ADOMD data manager to check the
 * cube. Each outcome is recorded in the injected cache so later checks can skip the server.
 * CanQuery answers quietly with a boolean, while EnsureCanQuery throws descriptive exceptions on
 * failure.
 */
using Autofac.AttributeExtensions;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Resources.Olap.Connection.Adomd;

[SingleInstance(As = [typeof(ICanQueryService)])]
public class CanQueryService : ICanQueryService
{
    private IAdomdDataManagerFactory _adomdFactory;
    private ICanQueryCache _canQueryCache;

    public CanQueryService(IAdomdDataManagerFactory adomdFactory, ICanQueryCache canQueryCache)
    {
        _adomdFactory = adomdFactory;
        _canQueryCache = canQueryCache;
    }

    public bool CanQuery(ICubeConnectionInfo connection)
    {
        if (connection != null && connection.IsValid)
        {
            // A cached true or false is returned as is, and only a null from the cache (unknown)
            // triggers a probe. A null or invalid connection gives false without touching the
            // cache.
            return _canQueryCache.CanQuery(connection) ?? UpdateCanQuery(connection);
        }
        return false;
    }

    private bool UpdateCanQuery(ICubeConnectionInfo connection)
    {
        var canQuery = TryCanQuery(connection);
        _canQueryCache.SetCanQuery(connection, canQuery);
        return canQuery;
    }

    private bool TryCanQuery(ICubeConnectionInfo connection)
    {
        try
        {
            // Any exception here, an OlapException included, becomes false, and UpdateCanQuery
            // then caches that false.
            _adomdFactory.GetAdomdDataManager(connection).EnsureCanQueryCube(connection.CubeName!);
            return true;
        }
        catch (Exception) //we don't really need to know much about the failure at this moment...
        {
            return false;
        }
    }

    public void EnsureCanQuery([NotNull] ICubeConnectionInfo connection)
    {
        if (connection == null)
            throw new OlapException("The cubeConnectionInfo is null", OlapText.ConnectionError, OlapText.ConnectionError);

        connection.EnsureValid();

        // Only a cached true short-circuits. A cached false or an unknown result causes a fresh
        // probe of the server.
        if (_canQueryCache.CanQuery(connection) == true) return;

        try
        {
            _adomdFactory.GetAdomdDataManager(connection).EnsureCanQueryCube(connection.CubeName!);
            _canQueryCache.SetCanQuery(connection, true);
        }
        catch (OlapException)
        {
            // An OlapException propagates unchanged and leaves the cache as it was. Any other
            // failure records false before being wrapped in CubeConnectionFailedException.
            throw;
        }
        catch (Exception ex)
        {
            _canQueryCache.SetCanQuery(connection, false);
            var userMessage = OlapText.DataSourceConnectionFailed.FormatWith(connection.Server);
            throw new CubeConnectionFailedException("The connection to Cube Server \"" + connection.Server + "\" failed", userMessage, userMessage, ex);
        }
    }
}
