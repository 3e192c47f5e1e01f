using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeModel;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// The query behind a slicer's drop-down lists: its layers, one set per list, in the order
    /// the slicer shows them. Written from its callers (SlicerDomGenerator, Slicer,
    /// SlicerFilterProvider, QueryDiagnosisContainerFactory), in the shape of KpiQuery beside it.
    /// </summary>
    [Serializable]
    public class SlicerQuery : MdxQuery, IMergable<SlicerQuery>
    {
        private SetList _layers = new SetList();

        /// <summary>
        /// A null assignment becomes an empty list, so Layers never returns null.
        /// </summary>
        public SetList Layers { get => _layers; [ForXmlSerializationOnly] set => _layers = value ?? new SetList(); }

        public override string GetMdxCommandText(string cubeName, ICubeConnectionInfo connectionInfo)
        {
            return ((SlicerDomGenerator)CreateDomGenerator(connectionInfo)).GetMdx(cubeName);
        }

        public override DomGenerator CreateDomGenerator(ICubeConnectionInfo connection)
        {
            return new SlicerDomGenerator(CubeDefinitionFactory.GetCubeDef(connection), this, connection);
        }

        /// <summary>
        /// When two connections of a slicer become one (Slicer.UpdateConnectionCatalogs), their queries become one:
        /// this query with the layers of both (SetList's merge).
        /// </summary>
        public SlicerQuery MergeWith(SlicerQuery other)
        {
            var merged = (SlicerQuery)MemberwiseClone();
            merged._layers = _layers.MergeWith(other.Layers);
            return merged;
        }

        /// <summary>Turns the result members made by this query back into query members (SliceGroupQueryEvaluator).</summary>
        public IQueryMemberPopulator QueryMemberPopulator(ICubeConnectionInfo connection)
        {
            return new QueryMemberPopulator(connection, this);
        }

        public override void CopyFrom(MdxQuery copyQuery)
        {
            if (copyQuery is SlicerQuery slicerQuery)
            {
                _layers = slicerQuery.Layers;
            }
        }

        public override IEnumerable<IQueryPart> QueryParts => Layers.Sets.Cast<IQueryPart>().ToList();

        public override List<IQueryPart> RecurseOnQuery(Predicate<IQueryPart> findPredicate, ProcessList processList,
            PreTraverseProcessNode preTraverseProcessNode, PostTraverseProcessNode postTraverseProcessNode,
            Predicate<IQueryPart> doNotRecurseOnPredicate)
        {
            return QueryPartTraversal.RecurseOnQuery(Layers, findPredicate, processList, preTraverseProcessNode,
                postTraverseProcessNode, doNotRecurseOnPredicate, out _);
        }
    }
}
