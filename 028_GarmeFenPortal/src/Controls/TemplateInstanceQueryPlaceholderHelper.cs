/*
 * A placeholder helper for the fields of a template instance. It keeps one
 * TemplateInstanceQueryPlaceholder per field, and when adding one it flags calculation fields and
 * checks formula values. Query edits go through the base class's Query, DesignerQuery and
 * Connection. ParentTemplateInstance and FindPlaceholderContainingQueryPart take the template
 * instance from the first registered placeholder. They therefore assume that all placeholders
 * belong to one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

namespace GarmeFen.Portal.Controls
{
    public class TemplateInstanceQueryPlaceholderHelper : PlaceholderHelper
    {
        /// <summary>
        /// This constructor passes a new empty Guid-to-int dictionary to the base. The other
        /// constructor passes only the state pocket.
        /// </summary>
        public TemplateInstanceQueryPlaceholderHelper(MdxQuery query, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController tiesController) : base(query, statePocket, connection, tiesController, new Dictionary<Guid, int>())
        {
        }

        public TemplateInstanceQueryPlaceholderHelper(IStatePocket statePocket) : base(statePocket)
        {
        }

        public void EnsureQueryPlaceholder(QueryPlaceholder queryPlaceholder, FieldType fieldType, TypedTemplateInstance typedTemplateInstance, string field)
        {
            // Placeholders are matched by client id. An existing one is refreshed, and otherwise a
            // new one is made for the field.
            if (QueryPlaceholders.Any(p => p.PlaceholderClientId == queryPlaceholder.ClientID))
            {
                UpdateQueryPlaceholders(new[] { queryPlaceholder });
            }
            else
            {
                AddQueryPlaceholder(queryPlaceholder, fieldType, typedTemplateInstance, field);
            }
        }

        public void EnsureQueryPlaceholder(TypedTemplateInstance templateInstance, FieldType fieldType, string field)
        {
            // Matching here is by field name. If a placeholder for the field already exists,
            // nothing happens, so repeated calls add at most one.
            if (FindPlaceholderForField(field) == null)
            {
                AddQueryPlaceholder(new TemplateInstanceQueryPlaceholder(templateInstance.Guid, field, fieldType), false);
            }
        }

        private void AddQueryPlaceholder(QueryPlaceholder queryPlaceholder, FieldType fieldType, TypedTemplateInstance typedTemplateInstance, string field)
        {
            var templateInstanceQueryPlaceholder = new TemplateInstanceQueryPlaceholder(queryPlaceholder, typedTemplateInstance.Guid, field, fieldType)
            {
                CalculationFormula = IsCalculationFormula(typedTemplateInstance, field)
            };
            // Only a FormulaMember value is checked against the connection. Other values leave
            // InvalidFormula as it was.
            var formulaResource = typedTemplateInstance.GetInstanceValue(field) as FormulaMember;
            if (formulaResource != null)
            {
                queryPlaceholder.InvalidFormula = !new FormulaValidator(formulaResource.Formula).Validate(Connection).IsValid;
            }
            AddQueryPlaceholder(templateInstanceQueryPlaceholder, false);
        }

        private static bool IsCalculationFormula(TypedTemplateInstance typedTemplateInstance, string field)
        {
            var calculationFields = typedTemplateInstance.TemplateResource?.CalculationFields;
            // A field counts as a calculation formula when it is the template's AsField or
            // ConditionField. A missing template resource or missing calculation fields give
            // false.
            return (calculationFields != null && (calculationFields.AsField == field || calculationFields.ConditionField == field));
        }

        public override void ApplyTemplateInstance(TypedTemplateInstance templateInstance)
        {
            if (DesignerQuery == null)
            {
                throw new InvalidOperationException("There should be a designer query if we're applying template instances.");
            }
            // The instance is passed as both the part to replace and its replacement, with
            // ParentTemplateInstance as the containing instance.
            ReplaceQueryPart(templateInstance, templateInstance, ParentTemplateInstance);
        }

        protected override DropHandlerFactory DropHandlerFactory { get { return new TemplateInstanceDropHandlerFactory(this); } }

        public override void RemoveQueryPart(Guid id, bool maintainReferences)
        {
            // The first ancestor returned is marked modified before removal. A part with no
            // ancestry is removed without marking anything.
            var parent = QueryPartTraversal.GetAncestry(Query, id).FirstOrDefault();
            if (parent != null)
            {
                QueryPart.SetModified(parent, true);
            }
            Query.RemoveQueryPart(id, Connection, maintainReferences, false);
        }

        public TypedTemplateInstance ParentTemplateInstance
        {
            get
            {
                // First throws when there are no placeholders. The instance is looked up in
                // DesignerQuery, while FindPlaceholderContainingQueryPart searches Query.
                var parentId = QueryPlaceholders.Cast<TemplateInstanceQueryPlaceholder>().First().TemplateInstanceId;
                return (TypedTemplateInstance)DesignerQuery.FindQueryPart(parentId, false);
            }
        }

        public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
        {
            if (QueryPlaceholders.None())
            {
                return null;
            }
            var typedQueryPlaceholders = QueryPlaceholders.Cast<TemplateInstanceQueryPlaceholder>();
            var id = typedQueryPlaceholders.First().TemplateInstanceId;
            var template = (TypedTemplateInstance)Query.FindQueryPart(id, false);
            Predicate<IQueryPart> matchesGuid = qp => qp.Guid == queryPartId;
            // The traversal stops descending at the matching part and at any part for which
            // DoNotRecurseOnMissingResource holds.
            Predicate<IQueryPart> doNotRecurse = qp => (matchesGuid(qp) || QueryPartTraversal.DoNotRecurseOnMissingResource(qp));
            // Only field values that are query parts are searched, and the first field whose value
            // contains the id wins.
            var fieldKey = typedQueryPlaceholders.Select(ph => ph.Field).FirstOrDefault(key =>
            {
                var queryPart = template.GetInstanceValue(key) as IQueryPart;
                return queryPart != null && QueryPartTraversal.RecurseOnQuery(queryPart, matchesGuid, null, null, null, doNotRecurse, out _).Any();
            });
            // If no field matches, fieldKey is null and the result is null unless some placeholder
            // has a null Field. SingleOrDefault throws if two placeholders share the field.
            return typedQueryPlaceholders.SingleOrDefault(ph => ph.Field == fieldKey);
        }

        internal void ReplaceQueryPart(IQueryPart queryPart, IQueryPart replaceWithQueryPart, TypedTemplateInstance templateInstance)
        {
            MdxQuery.ReplaceQueryPart(templateInstance, queryPart, replaceWithQueryPart, Connection, DisplayQuery);
        }

        public TypedQueryPlaceholder FindPlaceholderForField(string field)
        {
            // Only TemplateInstanceQueryPlaceholder entries are considered. Returns the first one
            // with this field, or null.
            return QueryPlaceholders.OfType<TemplateInstanceQueryPlaceholder>().FirstOrDefault(p => p.Field == field);
        }
    }
}
