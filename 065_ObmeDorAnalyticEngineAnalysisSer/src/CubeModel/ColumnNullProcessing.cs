using System.ComponentModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    /// <summary>
    /// The DefaultValue attribute marks Automatic as the default.
    /// </summary>
    [DefaultValue(ColumnNullProcessing.Automatic)]
    public enum ColumnNullProcessing
    {
        /// <summary>
        /// Unknown member maps null to the unknown member; zero or blank maps null to zero or
        /// empty.
        /// </summary>
        UnknownMember,
        ZeroOrBlank,
        Automatic, // The default value for this mode is Automatic.
    }
}
