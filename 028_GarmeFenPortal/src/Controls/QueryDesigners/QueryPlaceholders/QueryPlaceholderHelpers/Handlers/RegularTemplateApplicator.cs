/*
 * Applies a non-reference template by building a template instance around the selected query parts
 * and putting it in their place in the designer query. ApplyTemplate creates a
 * TemplateInstanceQueryBuilder over the display query. Unless the context is a lone
 * InsertFunctionPlaceholder, it feeds the selected parts into the template's default field, or its
 * secondary field for time members, and then replaces the parts with the wrapped template
 * instance. BuildResult either hands the instance back for the template instance editor or writes
 * the designer query into the base query at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using Pelvazo.CubeModel;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class RegularTemplateApplicator : TemplateApplicator
    {
        private TemplateInstanceQueryBuilder _templateInstanceQueryBuilder;     
        
        public override QueryModificationResult ApplyTemplate()
        {
            // The builder must exist before AddQueryPartToDefaultField, which writes into it
            // through the field-specific helpers below.
            BuildTemplateInstanceQueryBuilder();           
            if(ApplyingToRealQueryPart)
            {
                AddQueryPartToDefaultField();
            }
            var replacementQueryParts = ReplaceQueryPartsWithTemplateInstance(ApplicatorTemplateInstance);
            return BuildResult(replacementQueryParts);
        }

        private void BuildTemplateInstanceQueryBuilder() => _templateInstanceQueryBuilder = new TemplateInstanceQueryBuilder(Helper.DisplayQuery, ApplicatorTemplateInstance, Helper.Connection);

        /// <summary>
        /// False when SingleOrDefaultIfMore yields an InsertFunctionPlaceholder; such a placeholder
        /// is not added to any field, and only the replacement step runs.
        /// </summary>
        private bool ApplyingToRealQueryPart => !(OriginalQueryParts.SingleOrDefaultIfMore() is InsertFunctionPlaceholder);

        private void AddQueryPartToDefaultField()
        {
            // Wrapped parts are unwrapped before being placed in a field, and the field type of
            // the template's default field chooses the method. Set fields receive each part
            // converted to a set and tuple fields each part as a set component. Formula fields get
            // either the secondary-field assignment or formula additions, and every other type a
            // direct assignment.
            var unwrappedQueryParts = Helper.UnwrapQueryParts(OriginalQueryParts).ToList();
            if (DefaultFieldType == FieldType.Set)
            {
                AddQueryPartsToSetListField(unwrappedQueryParts);
            }
            else if(DefaultFieldType == FieldType.Tuple)
            {
                AddQueryPartsToTupleField(unwrappedQueryParts);
            }
            else if (DefaultFieldType.IsFormulaField())
            {
                // Time members go to the secondary field only when the template defines one;
                // otherwise they are added to the formula like any other part.
                if(AreAllQueryPartsTimeHierarchyMembers(unwrappedQueryParts) && TemplateHasSecondaryField)
                {
                    AssignQueryPartsToSecondaryField(unwrappedQueryParts);
                }
                else
                {
                    AddQueryPartsToFormulaField(unwrappedQueryParts);
                }
            }
            else
            {
                AssignQueryPartsToDefaultField(unwrappedQueryParts);
            }
        }

        private void AddQueryPartsToSetListField(IEnumerable<IQueryPart> unwrappedQueryParts)
        {
            foreach(var setQueryPart in unwrappedQueryParts.Select(qp=>qp.ToSet()))
            {
                _templateInstanceQueryBuilder.AddToSetList(ApplicatorTemplateInstance.TemplateInstance.DefaultField, setQueryPart, -1);
            }
        }

        private void AddQueryPartsToTupleField(IEnumerable<IQueryPart> unwrappedQueryParts)
        {
            foreach(var setComponent in unwrappedQueryParts.Select(qp => qp.ToSetComponent()))
            {
                _templateInstanceQueryBuilder.AddToTuple(ApplicatorTemplateInstance.TemplateInstance.DefaultField, setComponent, -1);
            }
        }

        private void AssignQueryPartsToSecondaryField(IEnumerable<IQueryPart> unwrappedQueryParts)
        {
            foreach(var queryPart in unwrappedQueryParts)
            {
                _templateInstanceQueryBuilder.AssignQueryPart(ApplicatorTemplateInstance.TemplateInstance.SecondaryField, queryPart);
            }
        }

        private void AddQueryPartsToFormulaField(IEnumerable<IQueryPart> unwrappedQueryParts)
        {
            foreach(var queryPart in unwrappedQueryParts)
            {
                _templateInstanceQueryBuilder.AddToFormula(ApplicatorTemplateInstance.TemplateInstance.DefaultField, queryPart, -1);
            }
        }

        private void AssignQueryPartsToDefaultField(IEnumerable<IQueryPart> unwrappedQueryParts)
        {
            foreach(var queryPart in unwrappedQueryParts)
            {
                _templateInstanceQueryBuilder.AssignQueryPart(ApplicatorTemplateInstance.TemplateInstance.DefaultField, queryPart);
            }
        }

        /// <summary>
        /// An empty list counts as all time members, so when there is a secondary field it takes
        /// the secondary branch and assigns nothing.
        /// </summary>
        private bool AreAllQueryPartsTimeHierarchyMembers(IEnumerable<IQueryPart> unwrappedQueryParts)
        {
            return unwrappedQueryParts.All(qp => qp is IMember && Helper.CubeDefinition.IsTimeHierarchy(qp.Dimensionality));
        }

        private bool TemplateHasSecondaryField => ApplicatorTemplateInstance.TemplateInstance.SecondaryField != null;

        private QueryModificationResult BuildResult(IEnumerable<IQueryPart> replacementQueryParts)
        {
            var result = new QueryModificationResult();
            // When the editor is to be shown, the designer query is left untouched here and the
            // instance is returned for editing. Otherwise the instance is written into the
            // designer query, and that query is applied to the base query.
            if (PlaceholderHelper.ShouldShowTemplateInstanceEditor(ApplicatorTemplateInstance))
            {
                result.NewTemplateInstance = ApplicatorTemplateInstance;
            }
            else
            {
                Helper.DesignerQuery.ReplaceQueryPart(ApplicatorTemplateInstance, Helper.Connection);
                Helper.ApplyDesignerQueryToBaseQuery();
            }
            result.NewTabs.AddRange(replacementQueryParts);
            result.RemoveSourceTabs = !IsSingleQueryPartInWrapper;
            return result;
        }
    }
}
