using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using Pelvazo.Text;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    [SingleInstance(As = new[] {typeof (IDataSourceViewXsRelationshipGenerator)})]
    internal class DataSourceViewXsRelationshipGenerator : IDataSourceViewXsRelationshipGenerator
    {
        private IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;


        public DataSourceViewXsRelationshipGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            this.identifiersGenerator = identifiersGenerator;
        }

        // Returns null for a self-join; callers must drop null results.
        public DataSourceViewXsRelationship Generate(PipelineTableInformation pipelineTableInformation)
        {
            // A link whose measure and dimension tables are the same would relate a table to
            // itself, so it yields no relationship.
            if (pipelineTableInformation.MeasureTableId.Equals(pipelineTableInformation.DimensionTableId))
                return null;

            return new DataSourceViewXsRelationship
            {
                Name = identifiersGenerator.GenerateDimensionTableUniqueId(pipelineTableInformation),
                ParentTable = identifiersGenerator.GenerateDimensionTableId(pipelineTableInformation),
                ParentKey = pipelineTableInformation.TableKeys.Select(identifiersGenerator.GenerateColumnId).Join(" "),
                ChildTable = identifiersGenerator.GenerateMeasureTableId(pipelineTableInformation),
                ChildKey = pipelineTableInformation.TableKeys.Select(identifiersGenerator.GenerateColumnId).Join(" ")
            };
        }
    }
}
