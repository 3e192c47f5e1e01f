/*
 * Sorts the parts of a data source view's schema element so that the same view always gives the
 * same order: unique constraints by their selector XPath, then tables by name. If the schema chain
 * is missing at any level down to the element, the view is left untouched. A missing table list is
 * skipped on its own.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    [SingleInstance(As = new[] { typeof(IDataSourceViewPublishCanonicalizer) })]
    internal class DataSourceViewPublishCanonicalizer : IDataSourceViewPublishCanonicalizer
    {
        public void Canonicalize(DataSourceView dsv)
        {
            DataSourceViewXsElement schemaElement = dsv.Schema?.Schema?.Element;

            if (schemaElement == null)
            {
                return;
            }

            CanonicalizeUnique(schemaElement);
            CanonicalizeTables(schemaElement.ComplexType?.Choice);
        }

        private static void CanonicalizeTables(DataSourceViewXsTableChoice choice)
        {
            if (choice?.Elements == null)
            {
                return;
            }

            // Tables with equal names keep their input order, since OrderBy is stable.
            choice.Elements = choice.Elements.OrderBy(t => t.Name)
                                    .ToArray();
        }

        private static void CanonicalizeUnique(DataSourceViewXsElement schemaElement)
        {
            if (schemaElement.Unique == null)
            {
                return;
            }

            schemaElement.Unique = schemaElement.Unique.OrderBy(u => u.Selector.XPath)
                                                .ToArray();
        }
    }
}
