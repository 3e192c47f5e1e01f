/*
 * Immutable pair of an Analysis Services data type and an optional length. The parameterless and
 * single-argument constructors leave Length null, and the parameterless one also leaves DataType
 * at the enum default.
 */
using AnalysisServicesCubeModel = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public class CubeDataType
    {
        public CubeDataType()
        {
        }
        public CubeDataType(AnalysisServicesCubeModel.CubeDataType dataType)
        {
            DataType = dataType;
        }

        public CubeDataType(AnalysisServicesCubeModel.CubeDataType dataType, int? length)
            : this(dataType)
        {
            Length = length;
        }

        public AnalysisServicesCubeModel.CubeDataType DataType { get; }
        public int? Length { get; }
    }
}
