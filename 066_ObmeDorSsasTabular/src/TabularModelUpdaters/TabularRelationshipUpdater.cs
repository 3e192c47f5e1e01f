/*
 * Keeps a tabular model's relationships in line with a list of modeller relationships.
 * CreateOrUpdateModelRelationships removes relationships that CreatedByPelvazo selects and whose
 * names have gone from the list. It then creates or updates each ordinary relationship as a
 * single-column relationship. For a role-playing relationship it only adjusts or removes an
 * existing one. Finally it drops single-column relationships whose tables or columns have left the
 * model. CreateOrUpdateRolePlayingRelationshipsFromModel creates or updates the role-playing
 * relationships separately with the same update step. Finding a relationship of another type under
 * a modeller name aborts publishing with CubePublishingException.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Ssas.Tabular.DomainModels;
using ObmeDor.Core;
using DomainModel = ObmeDor.Core.DomainModel;
using Relationship = Microsoft.AnalysisServices.Tabular.Relationship;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters
{
    [SingleInstance(As = new[] {typeof(ITabularRelationshipUpdater)})]
    public class TabularRelationshipUpdater : ITabularRelationshipUpdater
    {
        readonly ITabularAnnotator annotator;

        public TabularRelationshipUpdater(ITabularAnnotator annotator)
        {
            this.annotator = annotator;
        }

        public void CreateOrUpdateModelRelationships(IReadOnlyList<ModellerRelationship> modellerRelationships,
            Model tabularModel, ILogger logger)
        {
            logger.Debug("Updating relationships on tabular model");
            // remove obsoleted relationships
            tabularModel.Relationships.CreatedByPelvazo(r => r.Annotations, annotator).Where(
                r => { return modellerRelationships.None(modellerRelationship => r.Name == modellerRelationship.Name); }).ForEach(
                    r => { tabularModel.Relationships.Remove(r); });

            foreach (var modellerRelationship in modellerRelationships)
            {
                // Role-playing relationships are never created in this loop; an existing one is
                // only checked against its target table and given the modeller's active flag.
                if (modellerRelationship.IsRolePlayingRelationship)
                {
                    tabularModel.Relationships.FindOrNone(modellerRelationship.Name).Do(r => { CleanOldRolePlayingRelationship(r, modellerRelationship, tabularModel); });
                    continue;
                }

                var relationship = tabularModel.Relationships.FindOrCreate(modellerRelationship.Name,
                    CreateRelationship);
                // FindOrCreate can return an existing relationship of any type, and only
                // single-column ones can be updated. This check also keeps the as-cast below from
                // producing null.
                if (relationship.Type != RelationshipType.SingleColumn)
                    throw new CubePublishingException(string.Format(
                        "Unsupported Relationship type {0} for Relationship: {1}",
                        relationship.Type,
                        relationship.Name));

                UpdateModelRelationship(modellerRelationship, relationship as SingleColumnRelationship, tabularModel, logger);
            }

            // remove any 'invalid' relationships
            CleanUpInvalidRelationships(tabularModel, logger);
        }

        // If the target table has changed, the relationship is removed, so a later FindOrCreate
        // under the same name builds a fresh one instead of keeping old columns. Otherwise only
        // IsActive is copied and its columns stay as they were.
        static void CleanOldRolePlayingRelationship(Relationship relationship, ModellerRelationship modellerRelationship, Model tabularModel)
        {
            if (relationship.ToTable.Name != modellerRelationship.ToTable)
            {
                tabularModel.Relationships.Remove(relationship);
                return;
            }
            relationship.IsActive = modellerRelationship.IsActive;
        }

        static void CleanUpInvalidRelationships(Model tabularModel, ILogger logger)
        {
            logger.Debug("Clearing invalid relationships from model");
            GetInvalidRelationshipsList(tabularModel).ForEach(r => tabularModel.Relationships.Remove(r));
        }

        static IReadOnlyList<Relationship> GetInvalidRelationshipsList(Model tabularModel)
        {
            // ToArray materialises the invalid relationships before any removal, so the
            // Relationships collection is not changed while this query is still enumerating it.
            return tabularModel.Relationships.Where(r => r is SingleColumnRelationship singleColumnRelationship && IsInvalidRelationship(singleColumnRelationship)).ToArray();
        }

        static bool IsInvalidRelationship(SingleColumnRelationship relationship)
        {
            // A table or column detached from the model reports a null Model, which marks the
            // relationship as dangling; a column removed from its table leaves no table at all.
            return relationship.FromTable?.Model == null ||
                   relationship.ToTable?.Model == null ||
                   relationship.FromColumn.Model == null ||
                   relationship.ToColumn.Model == null;
        }

        // Handles only entries flagged as role-playing, and unlike
        // CreateOrUpdateModelRelationships it removes no obsolete or dangling relationships.
        public void CreateOrUpdateRolePlayingRelationshipsFromModel(
            IReadOnlyList<ModellerRelationship> modellerRelationships, Model tabularModel, ILogger logger)
        {
            logger.Debug("Updating role playing relationships on tabular model");
            foreach (var modellerRelationship in modellerRelationships.Where(r => r.IsRolePlayingRelationship))
            {
                var relationship = tabularModel.Relationships.FindOrCreate(modellerRelationship.Name,
                    CreateRelationship);
                if (relationship.Type != RelationshipType.SingleColumn)
                    throw new CubePublishingException(string.Format(
                        "Unsupported Relationship type {0} for Relationship: {1}",
                        relationship.Type,
                        relationship.Name));

                UpdateModelRelationship(modellerRelationship, relationship as SingleColumnRelationship, tabularModel, logger);
            }
        }

        static SingleColumnRelationship CreateRelationship(string name)
        {
            return new SingleColumnRelationship {Name = name};
        }

        // Each end is resolved from its table and column names. A missing column throws
        // CubePublishingException naming the relationship. If only the To column is missing,
        // FromColumn has already been assigned when the throw happens, but the annotation,
        // cardinality and IsActive are left unchanged.
        void UpdateModelRelationship(ModellerRelationship modellerRelationship,
            SingleColumnRelationship tabularRelationship,
            Model tabularModel,
            ILogger logger)
        {
            logger.Debug("Updating relationship: {Relationship}", modellerRelationship.Name);

            tabularRelationship.FromColumn = tabularModel
                .GetTableColumn(modellerRelationship.FromColumn, modellerRelationship.FromTable).OrThrow(
                    new CubePublishingException(
                        "Column [" + modellerRelationship.FromTable + "].[" + modellerRelationship.FromColumn +
                        "] does not exist for relationship: \"" + modellerRelationship.Name + "\" in tabular model"));

            tabularRelationship.ToColumn = tabularModel
                .GetTableColumn(modellerRelationship.ToColumn, modellerRelationship.ToTable).OrThrow(
                    new CubePublishingException(
                        "Column [" + modellerRelationship.ToTable + "].[" + modellerRelationship.ToColumn +
                        "] does not exist for relationship: \"" + modellerRelationship.Name + "\" in tabular model"));

            // Uses modellerRelationship.Id, whereas measures use ModellerId.
            annotator.UpdatePelvazoCreatedAnnotation(tabularRelationship.Annotations, modellerRelationship.Id);

            // When the switch is off, the modeller cardinality is ignored and ManyToOne is used,
            // which gives a From end of Many and a To end of One.
            UpdateRelationshipCardinality(
                ModellerCoreSwitch.TabularRelationshipCardinality.Enabled ?
                    modellerRelationship.Cardinality : DomainModel.Pipelines.RelationshipCardinality.ManyToOne,
                tabularRelationship);
            tabularRelationship.IsActive = modellerRelationship.IsActive;
        }

        // The first half of the combined value sets the From end and the second half sets the To
        // end. For example, OneToMany gives From One and To Many. A null or unmatched value sets
        // both ends to None.
        static void UpdateRelationshipCardinality(RelationshipCardinality? cardinality,
            SingleColumnRelationship tabularRelationship)
        {
            tabularRelationship.FromCardinality = (cardinality == RelationshipCardinality.ManyToMany ||
                                                   cardinality == RelationshipCardinality.ManyToOne)
                    ? RelationshipEndCardinality.Many
                    : (cardinality == RelationshipCardinality.OneToOne ||
                       cardinality == RelationshipCardinality.OneToMany)
                        ? RelationshipEndCardinality.One
                        : RelationshipEndCardinality.None;

            tabularRelationship.ToCardinality = (cardinality == RelationshipCardinality.ManyToMany ||
                                                  cardinality == RelationshipCardinality.OneToMany)
                ? RelationshipEndCardinality.Many
                : (cardinality == RelationshipCardinality.OneToOne ||
                   cardinality == RelationshipCardinality.ManyToOne)
                    ? RelationshipEndCardinality.One
                    : RelationshipEndCardinality.None;
        }
    }
}
