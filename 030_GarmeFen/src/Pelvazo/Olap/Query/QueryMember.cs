using System;
using System.Diagnostics;
using Pelvazo.Attributes;
using Pelvazo.CubeModel;
using Pelvazo.Cryptography;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// A member of a cellset's result that the query made rather than the cube: the member a
    /// query part (a formula member, a calculated member instance, a template) stands for, named
    /// [hierarchy].[Calc…:{part guid}]. It remembers the part it came from (SourceQueryPartId),
    /// which sign flips, sorting, remapping and expand/collapse look up in the query. Written from
    /// its callers and its subclass PelvazoCalculatedMemberInstanceMember.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Query Member: {UniqueName,nq}")]
    public class QueryMember : PelvazoMember
    {
        [NonSerialized]
        private MemberHash _hash;

        [ForXmlSerializationOnly]
        public QueryMember()
        {
        }

        public QueryMember(string uniqueName, IQueryPart sourceQueryPart, IMdxQuery sourceQuery, ICubeDefinition cubeDef)
            : base(uniqueName, sourceQueryPart.Dimensionality.Count > 0 ? sourceQueryPart.Dimensionality[0] : "[Measures]")
        {
            SourceQueryPartId = sourceQueryPart.Guid;
            Caption = sourceQueryPart.Name?.Value;
            ObjectSource = ObjectSource.Pelvazo;
        }

        public QueryMember(IPelvazoMember resultMember, IQueryPart sourceQueryPart, IMdxQuery sourceQuery, ICubeDefinition cubeDef)
            : this(resultMember, sourceQueryPart)
        {
        }

        /// <summary>A member of the result (its properties as the server gave them) bound to the part it came from.</summary>
        public QueryMember(IPelvazoMember resultMember, IQueryPart sourceQueryPart)
            : base(resultMember.UniqueName, resultMember.Description, resultMember.LNum)
        {
            Caption = resultMember.Caption;
            PopulateProperties(resultMember.Properties);
            ObjectSource = ObjectSource.Pelvazo;
            SourceQueryPartId = sourceQueryPart.Guid;
        }

        protected QueryMember(QueryMember original)
            : base(original.UniqueName, original.Description, original.LNum)
        {
            SourceQueryPartId = original.SourceQueryPartId;
        }

        /// <summary>The query part this member was made from.</summary>
        public Guid SourceQueryPartId { get; set; }

        public override IPelvazoMember Clone()
        {
            var clone = new QueryMember(this);
            CopyPropertiesOnto(clone);
            return clone;
        }

        /// <summary>A copy bound to another query part (the query was copied, its parts got new ids).</summary>
        public virtual QueryMember Clone(Guid newSourceQueryPartId)
        {
            var clone = (QueryMember)Clone();
            RemapSourceQueryPartId(clone, newSourceQueryPartId);
            return clone;
        }

        protected static void RemapSourceQueryPartId(QueryMember queryMember, Guid newSourceQueryPartId)
        {
            queryMember.SourceQueryPartId = newSourceQueryPartId;
        }

        /// <summary>Equal when made from the same query part.</summary>
        public override bool Equals(object obj) =>
            obj is QueryMember other && other.GetType() == GetType() && other.SourceQueryPartId == SourceQueryPartId;

        public override int GetHashCode() => Hash.GetHashCode();

        public override MemberHash Hash =>
            _hash ?? (_hash = new MemberHash(new Hash64(FarmHash.Hash64(SourceQueryPartId.ToString()))));

        /// <summary>
        /// The query member a result member's unique name points at, when the name carries a
        /// query part's id and the query holds that part; else the member as it was.
        /// </summary>
        public static IPelvazoMember ConvertResultMemberIfPossible(PelvazoMember member, IMdxQuery query, ICubeDefinition cubeDef)
        {
            var sourceQueryPart = FindSourceQueryPart(member.UniqueName, query);
            return sourceQueryPart == null ? member : Create(member, sourceQueryPart, query, cubeDef);
        }

        /// <summary>As above from a unique name alone; null when the query holds no such part.</summary>
        public static IPelvazoMember ConvertResultMemberIfPossible(string uniqueName, IMdxQuery query, ICubeDefinition cubeDef)
        {
            var sourceQueryPart = FindSourceQueryPart(uniqueName, query);
            if (sourceQueryPart == null)
                return null;
            return sourceQueryPart is PelvazoCalculatedMemberInstance instance
                ? new PelvazoCalculatedMemberInstanceMember(uniqueName, instance, query, cubeDef)
                : new QueryMember(uniqueName, sourceQueryPart, query, cubeDef);
        }

        private static IPelvazoMember Create(IPelvazoMember member, IQueryPart sourceQueryPart, IMdxQuery query, ICubeDefinition cubeDef) =>
            sourceQueryPart is PelvazoCalculatedMemberInstance instance
                ? new PelvazoCalculatedMemberInstanceMember(member, instance, query, cubeDef)
                : new QueryMember(member, sourceQueryPart, query, cubeDef);

        private static IQueryPart FindSourceQueryPart(string uniqueName, IMdxQuery query)
        {
            var id = uniqueName?.SourceQueryPartGuid();
            return id == null || query == null ? null : query.FindQueryPart(id.Value, true);
        }
    }
}
