/*
 * Converts a SqlGraph SqlDataType into its XsDataType counterpart, one type per call.
 */
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IXsDataTypeConverter
    {
        XsDataType ToXsDataType(SqlDataType dataType);
    }
}
