/*
 * Removes the query part with a given id from whatever container it is handed. The object is
 * tested against each container kind in turn, so one object can match several. After the removal
 * it also prunes tuples left with no members. Success accumulates across calls, so one instance
 * can be applied to many containers and report whether any removal happened.
 */
using System;
using Pelvazo.Query.QueryParts;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace Pelvazo.Olap.Query
{
    public class RemoveQueryPartContainer
    {
        private Guid _removeQueryPartId;

        public RemoveQueryPartContainer(Guid removeQueryPartId)
        {
            _removeQueryPartId = removeQueryPartId;
            // The is test fails on null before the cast runs, so EmptyTuple is false for null
            // values and for parts that are not tuples.
            EmptyTuple = qp => qp is Tuple && ((Tuple)qp).Members.Count == 0;
        }

        protected Guid RemoveQueryPartId
        {
            get { return _removeQueryPartId; }
        }

        public bool Success { get; set; }

        public virtual void RemoveProcessList(object queryParts)
        {
            const bool trueValue = true;
            
            var memberSet = queryParts as MemberSet;
            if (memberSet != null)
            {
                // The target is removed first and only that result sets Success; pruning empty
                // tuples afterwards never sets it.
                Success |= memberSet.Members.RemoveAll(qp => qp.Guid == _removeQueryPartId) > 0;
                memberSet.Members.RemoveAll(qp => EmptyTuple(qp));
            }

            var tuple = queryParts as Tuple;
            if (tuple != null)
            {
                Success |= tuple.Members.RemoveAll(qp => qp.Guid == _removeQueryPartId) > 0;
                tuple.Members.RemoveAll(qp => EmptyTuple(qp));
            }

            var formula = queryParts as Formula;
            if (formula != null)
            {
                // For formulas the removal goes through RemoveId, and empty tuples are then pruned
                // from its components.
                Success |= formula.RemoveId(_removeQueryPartId);
                formula.Components.RemoveAll(qp => EmptyTuple(qp));
            }

            var setList = queryParts as SetList;
            if (setList != null)
            {
                Success |= setList.Sets.RemoveAll(qp => qp.Guid == _removeQueryPartId) > 0;
            }

            var templateAugmentable = queryParts as ITemplateAugmentable;
            if (templateAugmentable != null)
            {
                Success |= templateAugmentable.TemplateInstances.RemoveAll(t => t.Guid == _removeQueryPartId) > 0;
            }

            var typedTemplateInstance = queryParts as TypedTemplateInstance;
            if (typedTemplateInstance != null )
            {
                // Finds the first field whose value is a query part with the target id. When
                // nothing matches, FirstOrDefault yields the default pair, and its Key goes to the
                // emptiness check below.
                var keyToRemove = typedTemplateInstance.Fields
                    .FirstOrDefault(keyValue => typedTemplateInstance.GetInstanceValue(keyValue.Key) is IQueryPart && ((IQueryPart) typedTemplateInstance.GetInstanceValue(keyValue.Key)).Guid == _removeQueryPartId)
                    .Key;

                if (keyToRemove.IsNotEmpty())
                {
                    // The field is set to null rather than removed, so the instance keeps the same
                    // set of field keys.
                    typedTemplateInstance.SetInstanceValue(keyToRemove, null);
                    Success |= trueValue;
                }

                // Any field whose value is an empty tuple is also cleared to null.
                typedTemplateInstance.Fields
                    .Where(keyValue => EmptyTuple(typedTemplateInstance.GetInstanceValue(keyValue.Key) as IQueryPart))
                    .ForEach(keyValue => typedTemplateInstance.SetInstanceValue(keyValue.Key, null));
            }
           
        }

        private Predicate<IQueryPart> EmptyTuple;
    }
}
