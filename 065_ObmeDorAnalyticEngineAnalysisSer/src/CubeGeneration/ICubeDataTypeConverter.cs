/*
 * Converts either a cube-model ICubeDataType or a SqlGraph SqlDataType into the CubeDataType enum,
 * through two overloads.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel.DataTypes;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface ICubeDataTypeConverter
    {
        CubeDataType ConvertToCubeDataType(ICubeDataType dataType);
        CubeDataType ConvertToCubeDataType(SqlDataType dataType);
    }
}
