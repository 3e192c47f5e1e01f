/*
 * Adds a company-column equality condition to an existing relationship, with one overload for each
 * relationship kind. For a flexible relationship it builds a clause, under a new GUID, stating
 * that the foreign key column equals the primary key column, and appends it to the root clause
 * group. For a cube relationship it adds a local-to-remote column mapping.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;

internal class CompanyMappingAdder : ICompanyMappingAdder
{
    public void AddCompanyMapping(
        IFlexibleRelationshipState relationship,
        ColumnMapping companyMapping)
    {
        var newRelationship = new RelationshipClauseState(Guid.NewGuid())
        {
            ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(
                new LocalColumnReference(companyMapping.ForeignKey)),
            Operator = OperatorType.Equal,
            PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                new ColumnReferenceState(companyMapping.PrimaryKey))
        };

        // Children is replaced with a new list; existing clauses keep their order and the company
        // clause goes last.
        relationship.RootClauseGroup.Children = relationship.RootClauseGroup.Children
            .Concat(newRelationship.ToEnumerable()).ToList();
    }

    public void AddCompanyMapping(
        ICubeRelationshipState relationship,
        ColumnMapping companyMapping)
    {
        relationship.AddMapping(new RelationshipMapping(
            new LocalColumnReference(companyMapping.ForeignKey),
            new RemoteColumnReference(companyMapping.PrimaryKey)));
    }
}
