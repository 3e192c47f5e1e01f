/*
 * Adds a cube name, captions and query and view comparison strings to database connection details,
 * plus a variant that includes hidden objects.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Core.Resources.DataSources;

public interface ICubeConnectionInfo : IDatabaseConnectionInfo
{
	string? CubeName { get; set; }

	string? QueryComparisonString { get; }
	string? ViewComparisonString { get; }

	LocalizableCubeString? CubeCaption { get; set; }

	string? DatabaseCaption { get; set; }

	ICubeConnectionInfo WithHiddenObjects();
}
