/*
 * Replaces a template instance in a query with the value of its default field, picking the method
 * from the placeholder's field type and the kind of default value. CanUnwrapQueryPart is the
 * static test for the supported combinations. UnwrapQueryPart reads the instance's ancestry from
 * the builder's query and then does one of three things: it splices formula components into an
 * enclosing formula, replaces the instance in place, or swaps a set inside the enclosing SetList
 * for the default's sets. Each path changes the query held by the builder and returns the parts
 * taken from the default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders
{
    public class QueryPartUnwrapper
    {
        /// <summary>
        /// Builder that supplies the query being edited, the connection used for replacement and
        /// validation, and the SetList insertion step.
        /// </summary>
        private QueryPartBuilder blb;

        public QueryPartUnwrapper(QueryPartBuilder builder)
        {
            blb = builder;
        }

        /// <summary>
        /// True when the instance is one of the four template kinds and has a non-null default
        /// value that fits the placeholder. A formula or member default fits a numeric placeholder,
        /// a member default fits a member placeholder, and a default yielding at least one set fits
        /// a Set placeholder.
        /// </summary>
        public static bool CanUnwrapQueryPart(TypedTemplateInstance templateInstance, FieldType placeholderFieldType)
        {
            return IsUnwrappableTemplateType(templateInstance)
                   && templateInstance.DefaultFieldInstanceValue is not null
                   && (IsNumericInNumericTemplateInNumericPlaceholder(templateInstance, placeholderFieldType)
                       || IsMemberTemplateInNumericPlaceholder(templateInstance, placeholderFieldType)
                       || IsMemberInMemberPlaceholder(templateInstance, placeholderFieldType)
                       || (IsSetsInSetListPlaceholder(templateInstance, placeholderFieldType)));
        }

        private static bool IsUnwrappableTemplateType(TypedTemplateInstance templateInstance)
        {
            return templateInstance is MemberTemplateInstance or TupleTemplateInstance or NumericTemplateInstance
                or SetTemplateInstance;
        }

        private static bool IsNumericInNumericTemplateInNumericPlaceholder(TypedTemplateInstance templateInstance, FieldType placeholderFieldType)
        {
            return templateInstance.DefaultFieldInstanceValue is FormulaMember && IsNumeric(placeholderFieldType);
        }

        private static bool IsMemberTemplateInNumericPlaceholder(TypedTemplateInstance templateInstance, FieldType placeholderFieldType)
        {
            return templateInstance.DefaultFieldInstanceValue is IMember && IsNumeric(placeholderFieldType);
        }

        private static bool IsNumeric(FieldType placeholderFieldType)
        {
            return placeholderFieldType is FieldType.Numeric or FieldType.NumericExpression;
        }

        private static bool IsMemberInMemberPlaceholder(TypedTemplateInstance templateInstance, FieldType placeholderFieldType)
        {
            return templateInstance.DefaultFieldInstanceValue is IMember && placeholderFieldType is FieldType.Member;
        }

        private static bool IsSetsInSetListPlaceholder(TypedTemplateInstance templateInstance, FieldType placeholderFieldType)
        {
            // Needs a non-empty set sequence, so a formula default whose components are not all
            // set components fails here.
            return GetDefaultFieldAsSets(templateInstance).Any() && (placeholderFieldType is FieldType.Set);
            //placeholders that are collections, i.e. FieldType.Set, are effectively SetLists
        }

        public IReadOnlyList<IQueryPart> UnwrapQueryPart(FieldType placeholderFieldType, TypedTemplateInstance templateInstance)
        {
            // The branches below treat First() as the part directly holding the instance and
            // ElementAt(1) as the formula container above that part.
            var ancestry = blb.Query.GetAncestry(templateInstance.Guid).ToList();

            // The instance is checked before its ancestors, so a set template is itself the set
            // that gets replaced; otherwise the nearest ISet ancestor is used.
            var setSet = ancestry.Prepend(templateInstance).OfType<ISet>().FirstOrDefault();
            var ascendantSetList = ancestry.FirstOrDefault(qp => qp is SetList);

            // The formula case is tested before the member case, so for a formula default the
            // instance's parent wrapper is what gets removed from the formula.
            if (IsNumericInNumericTemplateInNumericPlaceholder(templateInstance, placeholderFieldType))
                return UnwrapToFormula((IFormulaContainer)ancestry.ElementAt(1) //gets math formula tied to expression (NumericTemplate) member
                                       , ancestry.First(), templateInstance);

            // Here the instance sits directly in the formula, so it is both the part removed and
            // the source of the new components.
            if (IsMemberTemplateInNumericPlaceholder(templateInstance, placeholderFieldType))
                return UnwrapToFormula((IFormulaContainer)ancestry.First(), templateInstance, templateInstance);

            if (IsMemberInMemberPlaceholder(templateInstance, placeholderFieldType))
                return UnwrapInPlace(templateInstance).ToEnumerable();

            // Every remaining combination is handled as the SetList case.
            return UnwrapToSetList(ascendantSetList as SetList, setSet, templateInstance); 
        }

        private IReadOnlyList<IQueryPart> UnwrapToSetList(SetList ascendantSetList, ISet wrappingInstanceOrItsSetContainer, TypedTemplateInstance templateInstance)
        {
            // The index is taken before removal so that both the new sets and, on failure, the old
            // set go back at the original position.
            var wrappingInstanceOrItsSetContainerIndex = ascendantSetList.Sets.IndexOf(wrappingInstanceOrItsSetContainer);
            var sets = GetDefaultFieldAsSets(templateInstance).ToList();

            // An empty default leaves the SetList unchanged and returns nothing.
            if (sets.None())
                return Array.Empty<IQueryPart>();

            try
            {
                ascendantSetList.Sets.Remove(wrappingInstanceOrItsSetContainer);
                blb.AddToSetList(ascendantSetList, new SetList(sets), wrappingInstanceOrItsSetContainerIndex);
            }
            catch
            {
                // Puts the removed set back at its old index before rethrowing, so a failing
                // AddToSetList leaves the list as it was.
                ascendantSetList.Sets.Insert(wrappingInstanceOrItsSetContainerIndex, wrappingInstanceOrItsSetContainer);
                throw;
            }

            return sets;
        }

        private static IEnumerable<ISet> GetDefaultFieldAsSets(TypedTemplateInstance templateInstance)
        {
            // A SetList default gives its sets directly, a numeric-expression default gives sets
            // only when its formula is a tuple, and a member default becomes a single set.
            if (templateInstance.DefaultFieldInstanceValue is SetList setList)
                return setList.Sets;

            if (templateInstance.DefaultFieldInstanceValue is IQueryPart defaultFieldPart)
            {
                if (templateInstance.DefaultFieldType is FieldType.NumericExpression)
                    return GetFormulaDefaultFieldAsSetList(defaultFieldPart);
                if (templateInstance.DefaultFieldType is FieldType.Member)
                    return defaultFieldPart.ToSet().ToEnumerable();
            }

            return Array.Empty<ISet>();
        }

        private static IEnumerable<ISet> GetFormulaDefaultFieldAsSetList(IQueryPart defaultFieldValue)
        {
            // Bracket templates are dropped first so a bracketed tuple still counts as one;
            // components [open, A, B, close] leave [A, B], giving two sets.
            var formulaComponents = ((FormulaMember)defaultFieldValue).Formula.Components.Where(
                                                                                                qp => !qp.IsSystemTemplate(SystemResources.OpenBracket) && !qp.IsSystemTemplate(SystemResources.CloseBracket))
                                                                       .ToArray();

            if (IsTuple(formulaComponents))
                return formulaComponents.Cast<ISetComponent>().Select(qp => qp.ToSet());

            return Array.Empty<ISet>();
        }

        private static bool IsTuple(IEnumerable<IQueryPart> formulaComponents)
        {
            // An empty sequence also counts as a tuple, which then yields no sets.
            return formulaComponents.All(qp => qp is ISetComponent);
        }

        private IReadOnlyList<IQueryPart> UnwrapToFormula(IFormulaContainer ascendantFormulaMember, IQueryPart wrappingInstanceOrItsSetContainer, TypedTemplateInstance templateInstance)
        {
            // For components [P, W, Q] and a default formula [A, X, B] where X is not a set
            // component, W sits at index 1. It is removed and [open, A, X, B, close] is inserted
            // there, giving [P, open, A, X, B, close, Q].
            var wrappingInstanceOrItsSetContainerIndex = ascendantFormulaMember.Formula.Components.IndexOf(wrappingInstanceOrItsSetContainer);

            var defaultFieldMemberComponents = GetFormulaComponents((IQueryPart)templateInstance.DefaultFieldInstanceValue)
                                               .ToArray(); //needed to not mutate components before we add them

            ascendantFormulaMember.Formula.Remove(wrappingInstanceOrItsSetContainer);
            ascendantFormulaMember.Formula.InsertRange(wrappingInstanceOrItsSetContainerIndex, defaultFieldMemberComponents);
            //validate
            new FormulaValidator(ascendantFormulaMember.Formula).Validate(blb.Connection);

            return defaultFieldMemberComponents;
        }

        private static IEnumerable<IQueryPart> GetFormulaComponents(IQueryPart defaultFieldValue)
        {
            // FormulaMember is tested before IMember so a formula default is expanded into its
            // components rather than inserted as one member.
            if (defaultFieldValue is FormulaMember formulaDefault)
                return GetFormulaComponentsWrappedInBracketsIfRequired(formulaDefault);
            if (defaultFieldValue is IMember member)
                return new []{member};
            return Array.Empty<IQueryPart>();
        }

        private static IEnumerable<IQueryPart> GetFormulaComponentsWrappedInBracketsIfRequired(FormulaMember defaultFieldValue)
        {
            IEnumerable<IQueryPart> formulaComponents = defaultFieldValue.Formula.Components;
            // A non-tuple formula is wrapped in new bracket templates so the inserted expression
            // stays grouped as one term; a tuple is returned without brackets.
            return formulaComponents = IsTuple(formulaComponents)
                                     ? formulaComponents
                                     : formulaComponents.Prepend(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.OpenBracket))
                                                        .Append(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CloseBracket));
        }

        private IQueryPart UnwrapInPlace(TypedTemplateInstance wrappingInstance)
        {
            // The default value object itself becomes the replacement, so the returned part is the
            // one now placed in the query.
            var member = (IQueryPart)(wrappingInstance).DefaultFieldInstanceValue!;
            blb.Query.ReplaceQueryPart(wrappingInstance, member, blb.Connection);
            return member;
        }
    }
}
