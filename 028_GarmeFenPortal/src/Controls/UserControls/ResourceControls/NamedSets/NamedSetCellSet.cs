using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings;
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets
{
    [Serializable]
    [ResourceTypeInfoAttribute(typeof(NamedSetTypeInfo))]
    public class NamedSetCellSet: CellSetResource
    {
        /// <summary>
        /// The cell set takes its connection, system flag and policy from this named set.
        /// </summary>
        private PelvazoNamedSet _namedSetResource;

        private AnalysisQuery _query;

        /// <summary>
        /// Gets the query and sets the connection to the one of the named set resource.
        /// </summary>
        public override AnalysisQuery Query
        {
            get
            {
                // Every read of Query copies the named set's connection onto this resource, so an
                // evaluator always uses the current connection.
                Connection = _namedSetResource.Connection;
                return _query;
            }
        }

        /// <summary>
        /// Creates a concrete evaluator for the resource.
        /// </summary>
        /// <returns>
        /// A <see cref="CellSetEvaluator"/>
        /// </returns>
        public override CellSetEvaluator CreateConcreteEvaluator()
        {
            return new NamedSetCellSetEvaluator(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedSetCellSet"/> class.
        /// </summary>
        /// <param name="namedSetResource">
        /// The value.
        /// </param>
        /// <param name="query">The query.</param>
        public NamedSetCellSet(PelvazoNamedSet namedSetResource, AnalysisQuery query)
        {
            _namedSetResource = namedSetResource;
            _query = query;
            // One column, and at most NamedSetCellLimit rows per page.
            PivotTableAppearance.HorizontalPageSize = 1;
            PivotTableAppearance.VerticalPageSize = ApplicationSettings.Current.NamedSetCellLimit;
            EnsureLists();
            Properties.SystemResource = namedSetResource.IsSystemContent;
            Policy = namedSetResource.Policy;
        }

        /// <summary>
        /// Returns the same instance, so changes made to a "clone" also affect the original.
        /// </summary>
        public override Resource Clone()
        {
            return this;
        }
    }
}
