using OneOf;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    /// <summary>
    /// Converts between domain models and serialization models related to hierarchy levels.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHierarchyLevelConverter) })]
    public class HierarchyLevelConverter : ReferenceTypeConverter<HierarchyLevel, SHierarchyLevel>, IHierarchyLevelConverter
    {
        private readonly IColumnIdConverter _columnIdConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchyLevelConverter"/> class.
        /// </summary>
        /// <param name="columnIdConverter">The column id converter.</param>
        public HierarchyLevelConverter(IColumnIdConverter columnIdConverter)
        {
            _columnIdConverter = columnIdConverter;
        }

        /// <inheritdoc />
        protected override SHierarchyLevel ToSerializationModelWhenNotNull(HierarchyLevel domainModel)
        {
            // The domain AttributeId is stored as the level's ColumnId and restored into the same
            // slot, so both names refer to one column.
            return new SHierarchyLevel { Id = domainModel.Id, ColumnId = _columnIdConverter.ToSerializationModel(domainModel.AttributeId) };
        }

        /// <inheritdoc />
        protected override HierarchyLevel ToDomainModelWhenNotNull(SHierarchyLevel serializationModel)
        {
            // The level Id is copied unchanged in both directions; only the column id goes through
            // its own converter.
            return new HierarchyLevel(serializationModel.Id, _columnIdConverter.ToDomainModel(serializationModel.ColumnId));
        }
    }
}
