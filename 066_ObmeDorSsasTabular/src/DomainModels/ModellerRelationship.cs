using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// A single-column relationship between two tables of the tabular model, as the modeller defines it.
    /// </summary>
    public class ModellerRelationship
    {
        public ModellerRelationship(
            string name,
            string id,
            string fromTable,
            string fromColumn,
            string toTable,
            string toColumn,
            RelationshipCardinality? cardinality,
            bool isActive,
            bool isRolePlayingRelationship)
        {
            Name = name;
            Id = id;
            FromTable = fromTable;
            FromColumn = fromColumn;
            ToTable = toTable;
            ToColumn = toColumn;
            Cardinality = cardinality;
            IsActive = isActive;
            IsRolePlayingRelationship = isRolePlayingRelationship;
        }

        public string Name { get; }
        public string Id { get; }
        public string FromTable { get; }
        public string FromColumn { get; }
        public string ToTable { get; }
        public string ToColumn { get; }
        public RelationshipCardinality? Cardinality { get; }
        public bool IsActive { get; }

        /// <summary>A relationship to a calculated (role-playing) copy of a table, set up after the copies exist.</summary>
        public bool IsRolePlayingRelationship { get; }
    }
}
