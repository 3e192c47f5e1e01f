/*
 * Runs a query delegate and turns failures into diagnosed exceptions. Cancellation and timeout
 * exceptions pass through untouched. Diagnosis and unmapped-part errors are recorded on the
 * query's LastDiagnosableException, with external filter diagnostics run when the faulty part has
 * vanished. OLAP errors run filter diagnostics, then the full diagnostics callback, then retry
 * once. Connection failures become a CubeConnectionFailedException carrying a localized message.
 */
namespace GarmeFen.Resources.Query;

using Autofac.AttributeExtensions;
using Pelvazo.Query.QueryParts;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Text;
using GarmeFen.Resources.Olap.QueryTracking;

[SingleInstance(As = new[] { typeof(IDiagnosticQueryEvaluator) })]
public class DiagnosticQueryEvaluator : IDiagnosticQueryEvaluator
{
	public T Evaluate<T>(MdxQuery userQuery, ICubeConnectionInfo connection, Func<T> func, Action runDiagnostics)
	{
		var result = TryEvaluate(userQuery, connection, func, runDiagnostics);
		// Reached only when evaluation returns normally, including through the retry, so a
		// recorded exception survives any failure.
		userQuery.LastDiagnosableException = null;
		return result;
	}

	private static T TryEvaluate<T>(MdxQuery userQuery, ICubeConnectionInfo connection, Func<T> func, Action runDiagnostics)
	{
		// Reset so the flag ends up true only when the retry after the full diagnostics succeeds.
		userQuery.RanDiagnosis = false;
		try
		{
			return func();
		}
		catch (AnalysisServicesOperationCanceledException)
		{
			throw;
		}
		catch (QueryCanceledException)
		{
			throw;
		}
		catch (QueryTimedOutException)
		{
			throw;
		}
		catch (QueryPartDiagnosisException ex)
		{
			userQuery.LastDiagnosableException = ex;

			// Filter diagnostics run only when the faulty part is no longer found in the query.
			if (userQuery.FindQueryPart(ex.FaultyQueryPartId) == null)
			{
				RunFilterDiagnostics(userQuery, connection);
			}

			throw;
		}
		catch (UnmappedQueryPartException ex)
		{
			// If the unmapped query part was owned by a resource, we might need to escalate the exception so that the internal resource
			// with the query part referenced is instead replaced with a newer version of the same resource.
			var externalContainer = userQuery.GetAncestry(ex.QueryPartId).OfType<IExternalQueryPartContainer>().FirstOrDefault();
			if (externalContainer != null)
			{
				var resource = externalContainer.ExternalResource?.ResourceForRead;
				var containerResourceId = resource?.ParentId ?? Guid.Empty;
				// Escalation needs a reviewable resource with PromptOnImport set and a part that
				// is not local; the id is the resource's ParentId, or Guid.Empty when there is no
				// resource.
				if (resource is IReviewable { PromptOnImport: true } && userQuery.FindLocalQueryPart(ex.QueryPartId) == null)
				{
					throw new UnmappedQueryPartInReviewableResourceException(ex, containerResourceId);
				}
			}

			// Converted so callers see a single diagnosis exception type; the same instance is
			// thrown below.
			userQuery.LastDiagnosableException = new QueryPartDiagnosisException(ex.QueryPartId, ex.LogMessage, ex.QueryPartDiagnosisMessage, Pelvazo.Query.QueryText.Error_Query);

			if (userQuery.FindQueryPart(ex.QueryPartId) == null) // Only if the query part was removed by the diagnostic should we reset the query.
			{
				RunFilterDiagnostics(userQuery, connection);
			}

			throw userQuery.LastDiagnosableException;
		}
		catch (OlapException ex)
		{
			Log.Information(ex, "Error executing MDX query");

			//see what has exception
			RunFilterDiagnostics(userQuery, connection);

			// This retry sits inside a catch block, so exceptions from it other than
			// QueryPartDiagnosisException propagate unchanged and the catches above do not handle
			// them.
			try
			{
				//since no exceptions found, run all diagnostics
				runDiagnostics();

				var result = func();
				userQuery.RanDiagnosis = true;
				return result;
			}
			catch (QueryPartDiagnosisException diagEx)
			{
				userQuery.LastDiagnosableException = diagEx;
				throw;
			}
		}
		catch (Microsoft.AnalysisServices.AdomdClient.AdomdConnectionException analysisEx)
		{
			Log.Information(analysisEx, "Failed connecting to cube server while executing query on {Server}/{Database}/{Cube}",
				connection.Server, connection.DatabaseName, connection.CubeName);

			var message = Olap.OlapText.DataSourceConnectionFailed.FormatWith(connection.Server);

			// The same localized text serves as both the advanced and the simple message.
			throw new CubeConnectionFailedException($"The connection to Cube Server \"{connection.Server}\" failed", message, message, analysisEx);
		}
	}

	// The first diagnosis exception from any provider stops the loop and is recorded before being
	// rethrown.
	private static void RunFilterDiagnostics(MdxQuery userQuery, ICubeConnectionInfo connection)
	{
		try
		{
			foreach (var externalFilterProvider in userQuery.ExternalFilterProviders)
			{
				externalFilterProvider.RunDiagnostics(connection);
			}
		}
		catch (QueryPartDiagnosisException ex)
		{
			userQuery.LastDiagnosableException = ex;
			throw;
		}
	}
}
