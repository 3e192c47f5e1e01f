/*
 * Binds a placeholder to one field of a template instance in the display query. Each lookup finds
 * the instance by TemplateInstanceId in the helper's DisplayQuery and reads the value stored under
 * Field. The helper passed in must be a TemplateInstanceQueryPlaceholderHelper, or the cast
 * throws. FieldType then decides how the value is split into tabs, how tabs are merged back into
 * one query part, how a dropped part is wrapped, and which inline template is used. Formula values
 * are validated against the helper's connection, both on request and during Bind.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using FormulaValidator = Pelvazo.Olap.Query.FormulaValidator;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

#endregion

namespace GarmeFen.Portal.Controls
{
    [Serializable]
    public class TemplateInstanceQueryPlaceholder : TypedQueryPlaceholder, IFormulaQueryPlaceholder
    {
        /// <summary>
        /// This is the query part id that is searched for in the display query on every lookup.
        /// </summary>
        public Guid TemplateInstanceId { get; }
        /// <summary>
        /// This is the key passed to GetInstanceValue to read this placeholder's value from the
        /// instance.
        /// </summary>
        public string Field { get; set; }
        /// <summary>
        /// This is read only when FieldType is a formula field, where it chooses between the
        /// calculation-formula and plain formula inline templates.
        /// </summary>
        public bool CalculationFormula { get; set; }

        public override FieldType FieldType { get; }

        #region Constructors

        public TemplateInstanceQueryPlaceholder(QueryPlaceholder queryPlaceholder, Guid templateInstanceId,
            string field, FieldType fieldType)
            : base(queryPlaceholder, InlineTemplateType.None)
        {
            TemplateInstanceId = templateInstanceId;
            Field = field;
            FieldType = fieldType;
        }

        public TemplateInstanceQueryPlaceholder(Guid templateInstanceId, string field, FieldType fieldType)
            : base(InlineTemplateType.None)
        {
            TemplateInstanceId = templateInstanceId;
            Field = field;
            FieldType = fieldType;
        }

        #endregion //Constructors

        public override void UpdatePlaceholderControl(QueryPlaceholder queryPlaceholder, string statePocketKey,
            int size) {
            base.UpdatePlaceholderControl(queryPlaceholder, statePocketKey, size);
            // Only formula fields get a draggable title.
            queryPlaceholder.DraggableTitle = FieldType.IsFormulaField();

            // Single-query-part fields turn off client-side selection; every other field type
            // allows it.
            queryPlaceholder.EnableClientSideSelection = !FieldType.IsSingleQueryPartField();
        }

        /// <summary>
        /// If the query placeholder is a formula, field then validate the formula.
        /// </summary>
        public FormulaValidationReport ValidateFormulaPlaceholder(PlaceholderHelper helper) {
            //if it is a formula validate it
            FormulaMember formula = GetPlaceholderDataFromHelper((TemplateInstanceQueryPlaceholderHelper) helper) as FormulaMember;
            // A missing instance or a value that is not a FormulaMember counts as valid, with an
            // empty message.
            if (formula != null)
            {
                FormulaValidator formulaValidator = new(formula.Formula);
                return formulaValidator.Validate(helper.Connection);
            }

            return new(true, string.Empty);
        }

        public override void Bind(PlaceholderHelper helper) {
            base.Bind(helper);

            // The invalid flag is only updated when the value is a FormulaMember, so the previous flag
            // stays in place for any other value.
            if (GetPlaceholderDataFromHelper((TemplateInstanceQueryPlaceholderHelper) helper) is FormulaMember member)
            {
                QueryPlaceholder.InvalidFormula = !new FormulaValidator(member.Formula).Validate(helper.Connection).IsValid;
            }
        }

        public override IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper) {
            IEnumerable<IQueryPart> queryParts;
            // The first matching case wins, so the specific types come before the general
            // IQueryPart case. A null value, such as a missing instance, falls to the default case
            // and yields no tabs.
            switch (GetPlaceholderDataFromHelper((TemplateInstanceQueryPlaceholderHelper) helper))
            {
                case Tuple tuple:
                    queryParts = tuple.Members;
                    break;
                case SetList setList:
                    queryParts = setList.Sets;
                    break;
                case FormulaMember member:
                    queryParts = member.Formula.Components;
                    break;
                case IQueryPart part:
                    queryParts = part.ToEnumerable();
                    break;
                default:
                    queryParts = Array.Empty<IQueryPart>();
                    break;
            }

            // Wrapper parts are never shown as tabs.
            return queryParts.Where(qp => !(qp is QueryPartWrapper));
        }

        /// <summary>
        /// A missing instance yields null through the null-conditional. A found part that is not a
        /// TypedTemplateInstance throws on the cast.
        /// </summary>
        private object GetPlaceholderDataFromHelper(TemplateInstanceQueryPlaceholderHelper helper) =>
            ((TypedTemplateInstance) helper.DisplayQuery.FindQueryPart(TemplateInstanceId))?.GetInstanceValue(Field);

        public override InlineTemplateType InlineTemplateType {
            get {
                if (FieldType.IsFormulaField())
                {
                    return CalculationFormula ? InlineTemplateType.CalculationFormula : InlineTemplateType.Formula;
                }

                return InlineTemplateType.None;
            }
        }

        /// <summary>
        /// This returns null when the value is not a formula.
        /// </summary>
        public override IQueryPart GetPlaceholderQueryPart(PlaceholderHelper helper) =>
            GetPlaceholderDataFromHelper((TemplateInstanceQueryPlaceholderHelper) helper) as FormulaMember;

        public override IQueryPart GetAsSingleQueryPart(IReadOnlyList<IQueryPart> queryParts) {
            if (FieldType.IsFormulaField())
            {
                return FormulaQueryPlaceholder.GetAsSingleFormulaComponent(queryParts, FieldType);
            }

            // Set-list fields may merge into a set or a set list. For any other non-formula field,
            // Single throws unless exactly one part is given.
            return FieldType.IsSetListField()
                ? SetListQueryPlaceholder.GetAsSingleSetOrSetList(queryParts)
                : queryParts.Single();
        }

        public override IQueryPart WrapForPlaceholder(IQueryPart queryPart)
        {
            // TupleList and Drill fields wrap the dropped part in a set, and a Tuple field makes
            // it a set component. All other field types take the part unchanged.
            return FieldType switch
            {
                FieldType.TupleList => queryPart.ToSet(),
                FieldType.Drill => queryPart.ToSet(),
                FieldType.Tuple => queryPart.ToSetComponent(),
                _ => queryPart,
            };
        }
    }
}
