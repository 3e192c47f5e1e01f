/*
 * Adds a company-column join to relationships detected in Dynamics AX 5, 6 and 7 data sources. For
 * each relationship, AddMappings asks a provider created for the data source for the pair of
 * company columns on the foreign-key and primary-key sides. A mapping is added only if a pair is
 * returned, the relationship's primary-key side reports that column as a key, and no existing
 * mapping already joins the same two columns. Existing mappings are compared by resolving each
 * side's column reference against that side's table schema. Autofac keeps one instance per
 * lifetime scope, exposed as the mappings interface.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using Pelvazo.Utilities;
using FilterColumnReferenceState = ObmeDor.Core.DomainModel.Pipelines.ColumnReferenceState;
using FilterLocalColumnReference = ObmeDor.Core.DomainModel.Pipelines.LocalColumnReference;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;

[InstancePerLifetimeScope(As = new[] { typeof(IAddsSourceRelationshipMappingsForModelUpdatingDataSources) })]
public class DynamicsAxCompanySourceRelationshipMappings : IAddsSourceRelationshipMappingsForModelUpdatingDataSources
{
    private readonly IDynamicsAxCompanyMappingProviderFactory _companyMappingProviderFactory;

    public DynamicsAxCompanySourceRelationshipMappings(
        IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory)
    {
        _companyMappingProviderFactory = companyMappingProviderFactory;
    }

    public IEnumerable<DataSourcePackageId> AppliesTo
    {
        get
        {
            yield return DynamicsAxPackages.DynamicsAx5PackageId;
            yield return DynamicsAxPackages.DynamicsAx6PackageId;
            yield return DynamicsAxPackages.DynamicsAx7PackageId;
        }
    }

    public async Task AddMappings(IConfiguredDataSource dataSource, IDetectedRelationship relationship,
        CancellationToken cancellationToken)
    {
        var companyMapping =
            await _companyMappingProviderFactory.Create(dataSource).GetCompanyMapping(relationship.ForeignKey,
                relationship.PrimaryKey, cancellationToken).ConfigureAwait(false);
        // The conditions short-circuit left to right, so the key check and the duplicate scan
        // never run when the provider returns null.
        if (companyMapping is not null && relationship.PrimaryKey.IsKey(companyMapping.PrimaryKey.Id) &&
            RelationshipDoesNotContainMapping(relationship, companyMapping))
        {
            relationship.AddMapping(CreateCompanyMapping(companyMapping.ForeignKey, companyMapping.PrimaryKey));
        }
    }

    // The foreign side wraps its column in a local column reference and the primary side in a
    // column reference state, the two expression forms a detected mapping takes.
    private static DetectedRelationshipMapping CreateCompanyMapping(IColumn foreignKeyCompanyColumn,
        IColumn primaryKeyCompanyColumn) =>
        new DetectedRelationshipMapping(
            new FlexibleRelationshipForeignKeyColumnClauseExpression(
                new FilterLocalColumnReference(foreignKeyCompanyColumn)),
            new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                new FilterColumnReferenceState(primaryKeyCompanyColumn)));

    // An existing mapping counts as a duplicate only when both of its sides match; with no
    // mappings at all, None gives true and the mapping is added.
    private static bool RelationshipDoesNotContainMapping(
        IDetectedRelationship detectedRelationship,
        ColumnMapping companyMapping
    ) => detectedRelationship.Mappings.None(m =>
        AreColumnsEqual(
            GetColumnReference(m.ForeignKey),
            companyMapping.ForeignKey,
            detectedRelationship.ForeignKey.Schema
        ) && AreColumnsEqual(
            GetColumnReference(m.PrimaryKey),
            companyMapping.PrimaryKey,
            detectedRelationship.PrimaryKey.Schema
        )
    );

    // Only the first Match branch, a plain column, yields a reference; the other two give null,
    // which AreColumnsEqual treats as no match.
    private static IColumnReference? GetColumnReference(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression) =>
        expression.Match(
            column => new FilterLocalColumnReference(column.Column),
            _ => null,
            _ => null
        );

    private static IColumnReference? GetColumnReference(IFlexibleRelationshipForeignKeyClauseExpression expression) =>
        expression.Match(
            column => column.Column,
            _ => null,
            _ => null
        );

    // False unless the reference resolves to a column against the given schema and that column
    // equals the expected one.
    private static bool AreColumnsEqual(IColumnReference? columnReference, IColumn column,
        IPipelineTableSchema schema) =>
        columnReference.Safe(r => r.Resolve(schema)) is { } c && c.Equals(column);
}
