using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    public interface IXsDataTypeConverter
    {
        /// <summary>
        /// Converts the specified SqlDataType to its XML Schema type
        /// </summary>
        /// <returns>An XML Schema compatible data type</returns>
        XsDataType ToXsDataType(SqlDataType dataType);
        
    }
    
}
