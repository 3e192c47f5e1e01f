/*
 * Checks and adapts items dropped onto a drillthrough columns placeholder before they are added to
 * its set list. HandleDrop first requires the drillthrough query to have a measure group, then
 * delegates to the base HandleDrop. The overrides below handle each kind of drop. A resource drop
 * accepts one calculated member, one named set or one numeric expression template. A dimension
 * tree drop accepts attributes, levels (turned into their source attributes), measure groups, and
 * calculated members or named sets over measures only; anything else raises a LocalizedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    public class DrillThroughColumnsDropHandler:QuerySetListDropHandler
    {
        /// <summary>
        /// The name compared against an instance's dimensionality: only calculated members and
        /// named sets over the measures dimension may become drillthrough columns.
        /// </summary>
        private const string MeasuresUniqueName = "[Measures]";

        public DrillThroughColumnsDropHandler(QueryDropContext context) : base(context)
        {
        }

        public override QueryModificationResult HandleDrop()
        {
            // This check runs before delegating, so a drop of any kind fails with a localized
            // error instead of being applied while MeasureGroup is still null.
            EnsureMeasureGroupHasBeenSpecified();

            return base.HandleDrop();
        }

        private void EnsureMeasureGroupHasBeenSpecified()
        {
            // Query is cast directly, so this handler only works on a DrillThroughAnalysisQuery;
            // any other query type fails here with an InvalidCastException.
            if (((DrillThroughAnalysisQuery)Query).MeasureGroup == null)
            {
                throw new LocalizedException("Drop on drillthrough columns before measure group specified", TemplateInstanceEditorText.ErrorMessage_FirstProvideMeasureGroupBeforeColumns, QueryText.Error_Query);
            }
        }

        protected override QueryModificationResult HandleResourceDrop()
        {
            var result = new QueryModificationResult();
            // Only one resource is accepted per drop; dragging two from the resource explorer
            // throws rather than adding the first one.
            if (Context.ResourceIds.CountExceeds(1))
            {
                throw new LocalizedException("Multiple resources dropped on drillthrough columns placeholder",
                                             TemplateInstanceEditorText.ErrorMessage_ResourceExplorerOneAtATime, QueryText.Error_Query);
            }
            // SingleOrDefault yields Guid.Empty when no id was supplied, and that case returns an
            // empty result with nothing changed.
            Guid resourceId = Context.ResourceIds.SingleOrDefault();
            if (resourceId == Guid.Empty)
            {
                return new QueryModificationResult();
            }

            // The resource is fetched for write on behalf of the current user, and its runtime
            // type then decides which branch below applies.
            Resource resource = SecureResourceService.Static.GetResourceForWrite(resourceId, User.CurrentUser);
            var pelvazoCalculatedMember = resource as PelvazoCalculatedMember;
            if (pelvazoCalculatedMember != null)
            {
                PelvazoCalculatedMemberInstance instance = CreateCalculatedMemberInstance(pelvazoCalculatedMember);
                // The dimensionality must reduce to the single name [Measures]; any other outcome,
                // including no single value, is rejected.
                if (instance.Dimensionality.SingleOrDefaultIfMore() != MeasuresUniqueName)
                {
                    throw new LocalizedException("Invalid calculated member dropped on drillthrough columns placeholder",
                                                 QueryPlaceholderText.Error_CalculatedColumnsMustBeMeasuresDimensionality, QueryText.Error_Query);
                }
                // The calculated member instance is wrapped in a container set so it can sit in
                // the set list, and it is marked modified before insertion.
                var newSet = new SetComponentContainerSet(instance);
                newSet.SetModified(true);
                // The set is added with the designer flag false; the returned index and the new
                // set go into the result so the caller can place the tab.
                int insertIndex = SetListQueryPlaceholderAddSet(newSet, false);
                result.InsertIndex = insertIndex;
                result.NewTabs.Add(newSet);
                return result;
            }

            var pelvazoNamedSet = resource as PelvazoNamedSet;
            if (pelvazoNamedSet != null)
            {
                PelvazoNamedSetInstance instance = CreateNamedSetInstance(pelvazoNamedSet);
                if (instance.Dimensionality.SingleOrDefaultIfMore() != MeasuresUniqueName)
                {
                    throw new LocalizedException("Invalid named set dropped on drillthrough columns placeholder",
                                                 QueryPlaceholderText.Error_NamedSetColumnsMustBeMeasuresDimensionality, QueryText.Error_Query);
                }
                // A named set instance is itself a set, so it is marked and inserted directly
                // without a container.
                instance.SetModified(true);
                int insertIndex = SetListQueryPlaceholderAddSet(instance, false);
                result = new QueryModificationResult {InsertIndex = insertIndex};
                result.NewTabs.Add(instance);
                return result;
            }

            if (resource is ExpressionTemplate)
            {
                // Only numeric template instances qualify; the as-cast gives null for any other
                // template kind, and that null is turned into a localized error.
                var templateInstance = TemplateInstanceCreation.CreateTemplateInstance(resourceId) as NumericTemplateInstance;
                if (templateInstance == null)
                {
                    throw new LocalizedException("Invalid template dropped on drillthrough columns placeholder",
                                                 QueryPlaceholderText.Error_DrillThroughColumnFunctionsMustBeNumeric, QueryText.Error_Query);
                }
                // Dimension and attribute defaults are filled in before ToSet, so the set built
                // from the instance already carries them.
                DefaultForDimensionAndAttributeType(templateInstance);
                ISet newSet = templateInstance.ToSet();
                newSet.SetModified(true);
                // When the editor is needed, the set is added with designer true, and the template
                // instance is returned so the caller can open it.
                if (PlaceholderHelper.ShouldShowTemplateInstanceEditor(templateInstance))
                {
                    try
                    {
                        result.InsertIndex = SetListQueryPlaceholderAddSet(newSet, designer: true);
                    }
                    catch (OlapException ex)
                    {
                        // reusing this code because we potentially need to handle a resulting hierarchy conflict
                        result = ShowInstanceEditorForHierarchyConflictOnDefaultedFields(ex, new SetList(newSet));
                        // If the conflict helper yields a result, that result replaces the normal
                        // one and no tab is added here; a null rethrows the original OlapException
                        // unchanged.
                        if (result != null) 
                            return result;
                        throw;
                    }
                    result.NewTabs.Add(newSet);
                    result.NewTemplateInstance = templateInstance;
                }
                else
                {
                    result.InsertIndex = SetListQueryPlaceholderAddSet(newSet, false);
                    result.NewTabs.Add(newSet);
                }

                return result;
            }

            // Reached for any resource that is not a calculated member, named set or expression
            // template.
            throw new LocalizedException("Invalid resource dropped on drillthrough columns placeholder", GarmeFen.Resources.Query.QueryText.ErrorMessage_NotAValidResourceForThisField,
                                         QueryText.Error_Query);
        }

        /// <summary>
        /// Drops from a placeholder are ignored and return an empty result with no change.
        /// </summary>
        protected override QueryModificationResult HandlePlaceholderDrop()
        {
            return new QueryModificationResult();
        }

        protected override QueryModificationResult HandleMultipleTabDrop(IReadOnlyList<IQueryPart> sourceQueryParts)
        {
            // Tabs may be reordered within this placeholder through the base logic; moving tabs in
            // from any other placeholder is refused.
            if (Context.IsSourceFromSamePlaceholder)
            {
                return base.HandleMultipleTabDrop(sourceQueryParts);
            }
            throw new LocalizedException("User tried to drag an existing tab to DrillThrough columns", DrillThroughCellSetText.Error_TabsCannotMoveBetweenDrillThroughPlaceholders,
                                         DrillThroughCellSetText.Error_TabsCannotMoveBetweenDrillThroughPlaceholders);
        }

        protected override QueryModificationResult HandleDimensionTreeDrop()
        {
            SetList sets = Context.DimensionTreeSets;

            // The loop runs over a shallow copy because level entries are replaced in sets.Sets
            // during the loop, and changing the live list while enumerating it would fail.
            foreach (ISet set in sets.Sets.ShallowCopy())
            {
                var set1 = set as MemberSet;
                if (set1 != null)
                {
                    // A single member that is not an IColumn rejects the whole drop, not just that
                    // member.
                    if (set1.Members.Any(m => !(m is IColumn)))
                    {
                        throw new LocalizedException("Invalid dimension tree drop on drillthrough columns placeholder", QueryPlaceholderText.Error_DrillThroughColumnsOnlySupportMeasuresAttributesAndLevels, QueryText.Error_Query);
                    }
                    // Only DimensionAttribute members are flagged as drillthrough columns; other
                    // column members pass through unchanged.
                    set1.Members.OfType<DimensionAttribute>().ForEach(m => m.IsDrillthroughColumn = true);
                }
                else
                {
                    var containerSet = set as SetComponentContainerSet;
                    if (containerSet != null)
                    {
                        var newInstance = containerSet.Member.Value as PelvazoCalculatedMemberInstance;
                        if (newInstance != null)
                        {
                            if (newInstance.Dimensionality.SingleOrDefaultIfMore() != MeasuresUniqueName)
                            {
                                throw new LocalizedException("Invalid dimension tree drop on drillthrough columns placeholder",
                                                             QueryPlaceholderText.Error_CalculatedColumnsMustBeMeasuresDimensionality, QueryText.Error_Query);
                            }
                        }
                        else if (containerSet.Member.Value is IColumn)
                        {
                            // A column that is not a DimensionAttribute is accepted as is, without
                            // setting any flag.
                            var newAttribute = containerSet.Member.Value as DimensionAttribute;
                            if (newAttribute != null)
                            {
                                newAttribute.IsDrillthroughColumn = true;
                            }
                        }
                        else
                        {
                            throw new LocalizedException("Invalid dimension tree drop on drillthrough columns placeholder", QueryPlaceholderText.Error_DrillThroughColumnsOnlySupportMeasuresAttributesAndLevels, QueryText.Error_Query);
                        }
                    }
                    else
                    {
                        var level = set as Level;
                        if (level != null)
                        {
                            // The level is resolved to the attribute that sources it, that
                            // attribute is named from the cube definition, and Replace swaps it
                            // into the level's slot in the list.
                            var attribute = new DimensionAttribute(CubeDefinition.GetSourceAttributeForLevel(CubeDefinition.GetLevel(level.UniqueName)), true);
                            attribute.UpdateName(CubeDefinition, null);
                            sets.Sets.Replace(level, new SetComponentContainerSet(attribute));
                        }
                        else
                        {
                            // A named set instance passes only if it is over measures, a measure
                            // group passes unchanged, and any other set kind throws.
                            var namedSet = set as PelvazoNamedSetInstance;
                            if (namedSet != null)
                            {
                                if (namedSet.Dimensionality.SingleOrDefaultIfMore() != MeasuresUniqueName)
                                {
                                    throw new LocalizedException("Invalid dimension tree drop on drillthrough columns placeholder",
                                                                 QueryPlaceholderText.Error_NamedSetColumnsMustBeMeasuresDimensionality, QueryText.Error_Query);
                                }
                            }
                            else if (!(set is MeasureGroup))
                            {
                                throw new LocalizedException("Invalid dimension tree drop on drillthrough columns placeholder", QueryPlaceholderText.Error_DrillThroughColumnsOnlySupportMeasuresAttributesAndLevels, QueryText.Error_Query);
                            }
                        }
                    }
                }
            }

            // All sets, including converted levels, are added in one call, and every one of them
            // is reported as a new tab at the returned index.
            int index = SetListQueryPlaceholderAddSets(sets);
            var result = new QueryModificationResult {InsertIndex = index};
            result.NewTabs.AddRange(sets.Sets);
            return result;
        }
    }
}
