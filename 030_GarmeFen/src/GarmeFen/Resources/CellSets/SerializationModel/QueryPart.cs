using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Serialization.Attributes;
using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Mdx;

using System.Text.Json.Serialization;


namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// A datatype used when serializing a <see cref="QueryFunction" />.
    /// Every part of the query that is part of the data requested by the users
    /// in the form of cubes, dimensions, hierarchies, calculated members,
    /// and so forth, is represented by one instance of this type.
    /// </summary>
    public record QueryPart
    {
        public string Caption { get; set; } = string.Empty;
        [ObjectId]
        public QueryPartId? RefId { get; init; }
        public string? Dimension { get; init; }
        public string? Attribute { get; init; }
        public string? Hierarchy { get; init; }
        public string? Level { get; init; }
        public string? Member { get; init; }
        public string? MeasureGroup { get; init; }
        public string? Measure { get; init; }
        public string? MemberProperty { get; init; }
        public ResourceReference? CalculatedMember { get; init; }
        public ResourceReference? NamedSet { get; init; }
        public QueryFunction? Function { get; set; }
        public QueryOperator? Op { get; set; }
        public string? CubeNamedSet { get; init; }
        /// <summary>
        /// Both hold a QueryPartId, the same type as RefId, instead of embedding another part.
        /// </summary>
        public QueryPartId? SetReference { get; init; }
        public QueryPartId? MemberReference { get; init; }
        /// <summary>
        /// These literals are nullable, so an unset value stays distinct from an empty string, zero
        /// or false.
        /// </summary>
        public string? Text { get; init; }
        public double? Number { get; init; }
        public bool? Boolean { get; init; }

        /// <summary>
        /// Written on save but skipped on load, so after a round trip Link holds its initializer,
        /// an empty string, rather than the saved text.
        /// </summary>
        [CopilotOnly, JsonIgnore(Condition = JsonIgnoreCondition.WhenReading)]
        public string? Link { get; init; } = string.Empty;
    }
}
