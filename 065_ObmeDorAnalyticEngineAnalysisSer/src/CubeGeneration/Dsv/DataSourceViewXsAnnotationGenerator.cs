/*
 * Builds a data source view schema annotation from pipeline tables. Each table that has key
 * columns goes to the injected relationship generator, and the relationships it returns are
 * wrapped in the annotation's app info.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;
using Pelvazo.Text;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    [SingleInstance(As = new[] {typeof (IDataSourceViewXsAnnotationGenerator)})]
    internal class DataSourceViewXsAnnotationGenerator : IDataSourceViewXsAnnotationGenerator
    {
        private IDataSourceViewXsRelationshipGenerator relationshipGenerator;


        public DataSourceViewXsAnnotationGenerator(IDataSourceViewXsRelationshipGenerator xsRelationshipGenerator)
        {
            relationshipGenerator = xsRelationshipGenerator;
        }

        public DataSourceViewXsAnnotation Generate(IReadOnlyList<PipelineTableInformation> pipelineTableInformation)
        {
            // Tables without keys are never passed to the relationship generator. Its results go
            // through NotNull and NullIfEmpty, and a null from that chain means no annotation is
            // built.
            var relationships = pipelineTableInformation.Where(HasKeyColumns).Select(relationshipGenerator.Generate).NotNull().NullIfEmpty()?.ToArray();
            // The method returns null here rather than an annotation without relationships.
            if (relationships == null)
                return null;

            return new DataSourceViewXsAnnotation
            {
                AppInfo = new DataSourceViewXsAppInfo
                {
                    Relationships = relationships
                }
            };
        }

        private static bool HasKeyColumns(PipelineTableInformation pipeline)
        {
            return pipeline.TableKeys.Any();
        }
    }
}
