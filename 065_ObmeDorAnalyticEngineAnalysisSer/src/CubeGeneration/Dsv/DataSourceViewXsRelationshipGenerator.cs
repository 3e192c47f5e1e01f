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
            // The built PipelineTableInformation carries the pipeline's one table as both measure and dimension table.
            if (pipelineTableInformation.TableId.Equals(pipelineTableInformation.TableId))
                return null;

            return new DataSourceViewXsRelationship
            {
                Name = identifiersGenerator.GenerateTableUniqueId(pipelineTableInformation),
                ParentTable = identifiersGenerator.GenerateTableId(pipelineTableInformation),
                ParentKey = pipelineTableInformation.TableKeys.Select(identifiersGenerator.GenerateColumnId).Join(" "),
                ChildTable = identifiersGenerator.GenerateTableId(pipelineTableInformation),
                ChildKey = pipelineTableInformation.TableKeys.Select(identifiersGenerator.GenerateColumnId).Join(" ")
            };
        }
    }
}
