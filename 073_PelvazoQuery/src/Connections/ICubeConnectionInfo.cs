using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// An interface to a set of known properties that can be used for a cube-specific connection.
    /// </summary>
    public interface ICubeConnectionInfo : IDatabaseConnectionInfo
    {
        /// <summary>
        /// Gets or sets the name of the cube.
        /// </summary>
        /// <value>The name of the cube.</value>
        string CubeName { get; set; }

        /// <summary>
        /// Gets the cube configuration.
        /// </summary>
        /// <value>The cube configuration.</value>
        IConfiguredCube CubeConfiguration { get; }

        /// <summary>
        /// Refreshes the cube configuration.
        /// </summary>
        void RefreshCubeConfiguration();

        /// <summary>
        /// Gets the query comparison string.  This is used to decide whether results from two queries
        /// against the cube are equivalent.  This may include things like language.
        /// </summary>
        /// <value>The query comparison string.</value>
        string QueryComparisonString { get; }

        /// <summary>
        /// Gets the view comparison string.  This is used to decide whether cached views from two queries
        /// against the cube are equivalent.  This may include things like language.
        /// </summary>
        /// <value>The view comparison string.</value>
        string ViewComparisonString { get; }

        /// <summary>
        /// Gets or sets the cube caption.
        /// </summary>
        /// <value>The cube caption.</value>
        LocalizableCubeString CubeCaption { get; set; }

        /// <summary>
        /// Gets or sets the database caption.
        /// </summary>
        /// <value>The database caption.</value>
        string DatabaseCaption { get; set; }
    }
}
