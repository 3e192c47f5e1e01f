/*
 * Builds the xs:unique primary-key constraint for one pipeline's table in a data source view. The
 * constraint holds a selector that finds the table element and one field per table key column. A
 * pipeline with no keys raises NoWarehouseKeyColumnsException instead of producing an empty
 * constraint.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    [SingleInstance(As = new[] { typeof(IDataSourceViewXsUniqueGenerator) })]
    internal class DataSourceViewXsUniqueGenerator : IDataSourceViewXsUniqueGenerator
    {
        readonly IDataSourceViewXsSelectorGenerator m_SelectorGenerator;
        readonly IAnalysisServicesCubeIdentifiersGenerator m_IdentifiersGenerator;

        public DataSourceViewXsUniqueGenerator(IDataSourceViewXsSelectorGenerator selectorGenerator, IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            m_SelectorGenerator = selectorGenerator;
            m_IdentifiersGenerator = identifiersGenerator;
        }

        public DataSourceViewXsUnique Generate(PipelineTableInformation pipeline)
        {
            var keys = pipeline.TableKeys;

            //Need to enforce primary key
            if (keys.None())
            { 
                // a xs:unique element must have at least a key (xs:field) element
                // and the corresponding selector (xs:selector) element
                throw new NoWarehouseKeyColumnsException(pipeline.DisplayName.DefaultCultureValue);
            }

            // The same generated id serves as both the element name and the constraint name.
            var xsUniqueName = m_IdentifiersGenerator.GenerateTableUniqueId(pipeline);

            var unique = new DataSourceViewXsUnique
            {
                Name = xsUniqueName,
                ConstraintName = xsUniqueName,
                PrimaryKey = true,
                Selector = m_SelectorGenerator.Generate(".//" + m_IdentifiersGenerator.GenerateTableId(pipeline)),
                Fields = keys.Select(c => m_SelectorGenerator.Generate(m_IdentifiersGenerator.GenerateColumnId(c))).ToArray()
            };

            return unique;
        }
    }

    /// <summary>
    /// Puts the pipeline's default-culture display name into its message, so the failing pipeline
    /// can be identified.
    /// </summary>
    public class NoWarehouseKeyColumnsException : Exception
    {
        public NoWarehouseKeyColumnsException(string pipelineName)
            : base("No warehouse keys were resolved for pipeline: " + pipelineName)
        {

        }
    }
}
