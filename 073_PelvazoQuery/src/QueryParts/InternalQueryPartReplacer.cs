/*
 * Replaces one query part, matched by Guid, with another part somewhere inside a query tree.
 * ReplaceQueryPartInternal creates a replacer and passes its ReplaceProcessList as the list
 * visitor to QueryPartTraversal.RecurseOnQuery, along with a predicate that returns the replacer's
 * Success flag. For each visited object, ReplaceProcessList checks the container kinds it knows:
 * member sets, tuples, formulas, set lists, typed template instances and single-member container
 * sets. When one of them holds a child with the target Guid, it swaps that child in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Text; 

namespace Pelvazo.Query.QueryParts
{
    public class InternalQueryPartReplacer
    {
		public InternalQueryPartReplacer(IQueryPart queryPart, IQueryPart replaceWithQueryPart)
		{
			queryPartToReplace = queryPart;
			replacement = replaceWithQueryPart;
		}

        /// <summary>
        /// Whether the query part has been replaced. Once it is set the traversal stops.
        /// </summary>
        public Boolean Success { get; private set; }

		public void ReplaceProcessList(Object queryParts)
		{
			const Boolean returnOK = true;

			if (queryParts is MemberSet)
			{
				var ms = (MemberSet)queryParts;
				// FindIndex returns only the first child with a matching Guid, so a duplicate
				// later in the same container is left as it is.
				Int32 index = ms.Members.FindIndex(qp => qp.Guid == queryPartToReplace.Guid);
				if (index >= 0)
				{
					// Removing and then inserting at the same index keeps the replacement in the
					// old position. The cast throws InvalidCastException if the replacement is not
					// an ISetComponent.
					ms.Members.RemoveAt(index);
					ms.Members.Insert(index, (ISetComponent)replacement);
					// OR-ing with true only ever sets the flag, so a later container without a
					// match cannot clear an earlier success.
					Success |= returnOK;
				}
			}
			if (queryParts is Tuple)
			{
				var t = (Tuple)queryParts;
				Int32 index = t.Members.FindIndex(qp => qp.Guid == queryPartToReplace.Guid);
				if (index >= 0)
				{
					t.Members.RemoveAt(index);
					t.Members.Insert(index, (ISetComponent)replacement);
					Success |= returnOK;
				}
			}
			if (queryParts is Formula)
			{
				var m = (Formula)queryParts;
				Int32 index = m.Components.FindIndex(qp => qp.Guid == queryPartToReplace.Guid);
				if (index >= 0)
				{
					m.RemoveAt(index);
					m.Insert(index, replacement);
					Success |= returnOK;
				}
			}
			if (queryParts is SetList)
			{
				var sl = (SetList)queryParts;
				Int32 index = sl.Sets.FindIndex(qp => qp.Guid == queryPartToReplace.Guid);
				if (index >= 0)
				{
					sl.Sets.RemoveAt(index);
					sl.Sets.Insert(index, (ISet)replacement);
					Success |= returnOK;
				}
			}
			if (queryParts is TypedTemplateInstance)
			{
				var t = (TypedTemplateInstance)queryParts;
				var allIMetadataQueryParts = t.Fields;

				// Searches the template's fields for the first one whose instance value is a query
				// part with the target Guid. When none matches, FirstOrDefault yields a default
				// pair, and the key check below decides whether anything is written.
				var field = allIMetadataQueryParts.FirstOrDefault(keyValue => t.GetInstanceValue(keyValue.Key) is IQueryPart && ((IQueryPart)t.GetInstanceValue(keyValue.Key)).Guid == queryPartToReplace.Guid);

				var owningTemplateFieldName = field.Key;
				if (owningTemplateFieldName.IsNotEmpty())
				{
					t.SetInstanceValue(owningTemplateFieldName, replacement);
					Success |= returnOK;
				}
			}

			if (queryParts is SetComponentContainerSet)
			{
				var setComponentContainerSet = (SetComponentContainerSet)queryParts;
				// A container set wraps a single member, so the replacement is a direct comparison
				// and assignment instead of an index search.
				if (setComponentContainerSet.Member.Value.Guid == queryPartToReplace.Guid)
				{
					setComponentContainerSet.Member.Value = (ISetComponent)replacement;
					Success |= returnOK;
				}
			}
		}

		public static void ReplaceQueryPartInternal(IQueryPart containerQueryPart, IQueryPart queryPart, IQueryPart replaceWithQueryPart)
		{
			var replaceInternalQueryPartReplacer = new InternalQueryPartReplacer(queryPart, replaceWithQueryPart);

			var visiter = new ProcessList(replaceInternalQueryPartReplacer.ReplaceProcessList);
			Boolean stop;

			QueryPartTraversal.RecurseOnQuery(containerQueryPart, null, visiter, null, null, _ => replaceInternalQueryPartReplacer.Success, out stop);
		}

		/// <summary>
		/// Both fields are set once in the constructor and only read afterwards.
		/// </summary>
		private IQueryPart queryPartToReplace;
		private IQueryPart replacement;
    }
}
