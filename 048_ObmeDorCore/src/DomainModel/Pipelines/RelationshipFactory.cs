/*
 * Creates states for cube, many-to-many and reference relationships, and generates relationship
 * names that do not clash with existing ones. Cube relationships created here are always marked as
 * user added, either without a primary key reference or with a reference built from a given
 * pipeline. The name generator keeps a relationship's current name when its default culture value
 * is not already taken. Otherwise it builds "<primary key display name>_<foreign key names>" and
 * has the unique name generator adjust that against the existing names.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational.Profiling;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class RelationshipFactory : IRelationshipFactory
{
    private IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    public RelationshipFactory(IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public ICubeRelationshipState CreateCubeRelationship(RelationshipId relationshipId)
    {
        // A null primary key reference leaves the relationship without a target pipeline.
        return new CubeRelationshipState(relationshipId, null)
        {
            DetectionOrigin = RelationshipOrigin.UserAdded
        };
    }

    public ICubeRelationshipState CreateCubeRelationship(RelationshipId relationshipId, IPipeline primaryKey)
    {
        return new CubeRelationshipState(relationshipId, _pipelineReferenceStateFactory.CreateReferenceState(primaryKey))
        {
            DetectionOrigin = RelationshipOrigin.UserAdded
        };
    }

    public IManyToManyRelationshipState CreateManyToManyRelationship(RelationshipId relationshipId)
    {
        return new ManyToManyRelationshipState(relationshipId);
    }

    public IReferenceRelationshipState CreateReferenceRelationship(RelationshipId relationshipId)
    {
        return new ReferenceRelationshipState(relationshipId);
    }
}

public class RelationshipNameGenerator : IRelationshipNameGenerator
{
    private IUniqueNameGenerator _uniqueNameGenerator;

    public RelationshipNameGenerator(IUniqueNameGenerator uniqueNameGenerator)
    {
        _uniqueNameGenerator = uniqueNameGenerator;
    }

    public LocalizableString GenerateRelationshipName(ICubeRelationship relationship, IEnumerable<string> existingNames)
    {
        // A set, so repeated existing names are harmless and lookups are by exact string.
        HashSet<string> existingNameSet = existingNames.ToHashSet();
        if (!existingNameSet.Contains(relationship.Name.DefaultCultureValue))
        {
            return relationship.Name;
        }
        // Primary key "Customer" with foreign keys "CustId" and "Region" gives "Customer_CustId
        // Region", which MakeUniqueWithSpaces then adjusts against the existing names.
        return new LocalizableString(_uniqueNameGenerator.MakeUniqueWithSpaces(GenerateRelationshipName(relationship.ResolvePrimaryKey().Name.Display.Value, relationship.Mappings.Select((ICubeRelationshipMapping m) => m.ForeignKey.Name)), existingNameSet));
    }

    public LocalizableString GenerateRelationshipName(IFlexibleRelationship relationship, IEnumerable<string> existingNames)
    {
        HashSet<string> existingNameSet = existingNames.ToHashSet();
        if (!existingNameSet.Contains(relationship.Name.DefaultCultureValue))
        {
            return relationship.Name;
        }
        // The same rule as the cube overload, except that foreign key names come only from the
        // relationship's clauses.
        return new LocalizableString(_uniqueNameGenerator.MakeUniqueWithSpaces(GenerateFlexibleRelationName(relationship), existingNameSet));
    }

    private static string GenerateFlexibleRelationName(IFlexibleRelationship relationship)
    {
        // Only clauses that have a foreign key expression are considered. Column expressions yield
        // their column, the other two expression kinds yield null and are dropped by NotNull, so
        // only column-based foreign keys contribute names.
        IEnumerable<DisplayName> enumerable = (from c in relationship.RootClauseGroup.Clauses<IRelationshipClause>().Where((IRelationshipClause c) => c.ForeignKeyExpression != null)
                                              select c.ForeignKeyExpression.Match((FlexibleRelationshipForeignKeyColumnClauseExpression column) => (ILocalColumnReference)column.Column, delegate
                                              {
                                                  ILocalColumnReference? localColumnReference = null;
                                                  return (ILocalColumnReference?)localColumnReference;
                                              }, delegate
                                              {
                                                  ILocalColumnReference? localColumnReference = null;
                                                  return (ILocalColumnReference?)localColumnReference;
                                              })).NotNull().Select((ILocalColumnReference r) => r.Name);
        return GenerateRelationshipName(relationship.ResolvePrimaryKey().Name.Display.Value, enumerable);
    }

    private static string GenerateRelationshipName(string primaryKeyName, IEnumerable<DisplayName> foreignKeyDisplayNames)
    {
        // Foreign key names are separated by single spaces and the primary key name is joined to
        // them with an underscore.
        return primaryKeyName + "_" + foreignKeyDisplayNames.Join(" ");
    }
}
