using System;
using GarmeFen.Core.Resources.Serialization.Attributes;
using System.Collections.Generic;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Mdx;


namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// A datatype used when serializing a <see cref="CellSetDefinition" />.
    /// Every function the users have used to create the query is represented by one instance of this type.
    /// Functions that are built into the MDX language are not included since they
    /// are assumed built into the MDX parser used to load the queries back into memory.
    /// However, some functions like <see cref="FunctionId.Children" /> and
    /// <see cref="FunctionId.StrToMember" />, are functions that produce <see cref="QueryPart" /> that
    /// can be used to build up a query.
    /// </summary>
    public record QueryFunction : ResourceReference
    {
        /// <summary>
        /// Fields keeps its keys in the default string comparer's order, so argument groups are
        /// written in the same order whatever order they were added in. A key may map to a null
        /// array, which differs from the key being absent.
        /// </summary>
        [ObjectId]
        public Guid? MemberId { get; init; }
        /// <summary>
        /// Every function has a name, which is represented by a dictionary key in
        /// this dictionary.
        /// For instance, given the call Children([Customer].[Age Group].[All]), there
        /// will be one field in this dictionary, ["MemberExpression"], that will contain
        /// all the query parts needed to represent [Customer].[Age Group].[All].
        /// Easily extendable, like the rest of the query reporting model, as new functions
        /// that produce new query part groups are added to Pelvazo.
        /// </summary>
        public SortedDictionary<string, QueryPart[]?> Fields { get; init; } = [];
    }
}
