/*
 * Replaces the query part with a given id, inside whatever container it is handed, with a new
 * part. Tuples, formulas, set lists and template instances go through the query part builders. For
 * formulas and set lists, if the replacement does not itself contain the original, a wrapper
 * holding the original is added. That wrapper is removed through the query once the build
 * succeeds. If a builder throws, the container gets the original back at its old index and the
 * exception is rethrown. Success and FinalReplacementQueryParts report the outcome after
 * traversal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Mdx;
using Pelvazo.Olap;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Text;
using QueryPart=Pelvazo.Query.QueryParts.QueryPart;
using IQueryPart = Pelvazo.Query.QueryParts.IQueryPart;
using Tuple = Pelvazo.Query.QueryParts.Tuple;
using Pelvazo.Query.CubeModel;
using Pelvazo.Utilities;

namespace Pelvazo.Olap.Query
{
    public class ReplaceQueryPartContainer
    {
        #region ctors and Properties

        public ReplaceQueryPartContainer(IQueryPart queryPart, IQueryPart replaceWithQueryPart, MdxQuery query, ICubeConnectionInfo connection)
        {
            OriginalQueryPart = queryPart;
            ReplaceWithQueryPart = replaceWithQueryPart;
            // Until a branch sets it, the final parts are just the replacement itself.
            FinalReplacementQueryParts = ReplaceWithQueryPart.ToEnumerable(); // defaulting to single query part structures 
            // This clears the passed replacement's dimensionality in the constructor, before any
            // replacement runs.
            ReplaceWithQueryPart.Dimensionality.Clear();
            Query = query;
            Connection = connection;

            // With no original part, the id searched for is the replacement's own id.
            if (queryPart != null)
                Id = queryPart.Guid;
            else
                Id = ReplaceWithQueryPart.Guid;
        }

        protected ICubeConnectionInfo Connection { get; set; }

        protected MdxQuery Query { get; set; }

        protected IQueryPart ReplaceWithQueryPart { get; }

        protected IQueryPart OriginalQueryPart { get; }

        public IEnumerable<IQueryPart> FinalReplacementQueryParts { get; private set;}

        protected Guid Id { get; }

        #endregion

        public bool Success { get; set; }

        /// <summary>
        /// Each container kind is tested in turn. Success is ORed, so once any call replaces
        /// something it stays true across later calls.
        /// </summary>
        public virtual void ReplaceProcessList(object queryParts)
        {
            const bool trueValue = true;

            var set = queryParts as MemberSet;
            if (set != null)
            {
                var indexReplace = set.Members.FindIndex(qp => qp.Guid == Id);
                if (indexReplace >= 0)
                {
                    // The member is swapped at the same index without a builder, so member sets
                    // get no builder checks.
                    set.Members.RemoveAt(indexReplace);
                    set.Members.Insert(indexReplace, ReplaceWithQueryPart as ISetComponent);
                    Success |= trueValue;
                }
            }

            var tuple = queryParts as Tuple;
            if (tuple != null)
            {
                var indexReplace = tuple.Members.FindIndex(qp => qp.Guid == Id);
                if (indexReplace >= 0)
                {
                    // The original is taken out before AddToTuple, so the builder sees the tuple
                    // without it. On failure the replacement is removed and the original goes back
                    // at its old index before the rethrow.
                    tuple.Members.RemoveAt(indexReplace);

                    var builder = new QueryPartBuilder(Query, Connection);
                    try
                    {
                        builder.AddToTuple(tuple, ReplaceWithQueryPart as ISetComponent, indexReplace);
                        Success |= trueValue;
                    }
                    catch
                    {
                        tuple.Members.Remove(ReplaceWithQueryPart as ISetComponent);
                        tuple.Members.Insert(indexReplace, OriginalQueryPart as ISetComponent);
                        throw;
                    }
                }
            }

            var formula = queryParts as Formula;
            if (formula != null)
            {
                var formulaComponentReplaceIndex = formula.Components.FindIndex(qp => qp.Guid == Id);
                if (formulaComponentReplaceIndex >= 0)
                {
                    // Computed before the removal and reused in the catch, so rollback removes the
                    // wrapper only if one was added.
                    var replacementDoesNotContainOriginal = ReplacementDoesNotContainOriginal;
                    formula.RemoveAt(formulaComponentReplaceIndex);

                    // The wrapper is appended at the end of the formula, not at the replacement
                    // index.
                    if (replacementDoesNotContainOriginal)
                        formula.Add(MakeWrapperForReferences());

                    var builder = new QueryPartBuilder(Query, Connection);
                    try
                    {
                        // The second argument is false only when the original is a numeric
                        // template instance. The part the builder returns becomes the only final
                        // part.
                        FinalReplacementQueryParts = builder.AddToFormula(formula, !(OriginalQueryPart is NumericTemplateInstance), ReplaceWithQueryPart, formulaComponentReplaceIndex).ToEnumerable();

                        if (ReplaceWithQueryPart is NumericTemplateInstance)
                        {
                            // Takes the element after the first in the original's ancestry. When
                            // that element is a SetComponentContainerSet, the query replaces that
                            // container too.
                            var existingNumericTemplateInstanceContainer =
                                QueryPartTraversal.GetAncestry(Query, OriginalQueryPart.Guid).Skip(1).FirstOrDefault() as SetComponentContainerSet;

                            if (existingNumericTemplateInstanceContainer != null)
                                Query.ReplaceQueryPart(existingNumericTemplateInstanceContainer, Connection);
                        }
                        
                        // Runs only after the build succeeded and removes the temporary wrapper
                        // through the query.
                        MaintainReferencesToOriginalQueryPart();
                        
                        Success |= trueValue;
                    }
                    catch
                    {
                        // Rollback removes the wrapper, then the replacement, then puts the
                        // original back at its index, leaving the formula as it was before.
                        if (replacementDoesNotContainOriginal)
                            formula.Remove(WrapperForReferences);

                        formula.Remove(ReplaceWithQueryPart);
                        formula.Insert(formulaComponentReplaceIndex, OriginalQueryPart);
                        throw;
                    }
                }
            }

            var setList = queryParts as SetList;
            if (setList != null)
            {
                var axisSetIndexReplace = setList.Sets.FindIndex(qp => qp.Guid == Id);
                if (axisSetIndexReplace >= 0)
                {
                    setList.Sets.RemoveAt(axisSetIndexReplace);
                    // Unlike the formula branch, the containment check is evaluated again here and
                    // once more in the catch.
                    if (ReplacementDoesNotContainOriginal)
                        setList.Sets.Add(MakeWrapperForReferences());

                    var builder = new QueryPartBuilder(Query, Connection);
                    try
                    {
                        // An ISet replacement is added as one set. Anything else is cast to
                        // SetList, and that cast throws for other types inside the try, so
                        // rollback still runs. The set list's sets become the final parts.
                        var originalQueryPartAsAConstituentAxisSetContainer = ReplaceWithQueryPart as ISet;
                        if (originalQueryPartAsAConstituentAxisSetContainer != null)
                        {
                            builder.AddToSetList(setList, originalQueryPartAsAConstituentAxisSetContainer, axisSetIndexReplace);
                        }
                        else
                        {
                            var originalQueryPartAsASetList = (SetList)ReplaceWithQueryPart;
                            builder.AddToSetList(setList, originalQueryPartAsASetList, axisSetIndexReplace);
                            FinalReplacementQueryParts = originalQueryPartAsASetList.Sets;

                        }
                        MaintainReferencesToOriginalQueryPart();
                    }
                    catch
                    {
                        if (ReplacementDoesNotContainOriginal)
                            setList.Sets.Remove(WrapperForReferences);

                        setList.Sets.Remove(ReplaceWithQueryPart as ISet);
                        setList.Sets.Insert(axisSetIndexReplace, (ISet) OriginalQueryPart);
                        throw;
                    }

                    // Success is set only after the try, so a failure that is rethrown never marks
                    // it.
                    Success |= trueValue;
                }
            }

            var typedTemplateInstance = queryParts as TypedTemplateInstance;
            if (typedTemplateInstance != null)
            {
                var builder = new TemplateInstanceQueryBuilder(Query, typedTemplateInstance, Connection);

                // Finds the field holding a query part with the target id; the template builder
                // then assigns the replacement to that field.
                var key = typedTemplateInstance.Fields.FirstOrDefault(keyValue => typedTemplateInstance.GetInstanceValue(keyValue.Key) is IQueryPart && ((IQueryPart)typedTemplateInstance.GetInstanceValue(keyValue.Key)).Guid == Id).Key;
                if (key.IsNotEmpty())
                {
                    builder.AssignQueryPart(key, ReplaceWithQueryPart);
                    Success |= trueValue;
                }
            }

            var containerSet = queryParts as SetComponentContainerSet;
            // Matches when the container's wrapped member has the target id, not the container
            // itself.
            if ( containerSet != null &&  containerSet.Member.Value.Guid == Id)
            {
                containerSet.Member.Value = ReplaceWithQueryPart as ISetComponent;
                Success |= trueValue;
                // For a member template instance the whole container is replaced in the query, and
                // the parts it returns become the final parts.
                if ( ReplaceWithQueryPart is MemberTemplateInstance)
                    FinalReplacementQueryParts = Query.ReplaceQueryPart(containerSet, Connection);
            }
        }

        protected QueryPartWrapper MakeWrapperForReferences()
        {
            // A new Guid gives the wrapper its own id, separate from the original it holds, so it
            // can be found and removed by that id.
            var result = new QueryPartWrapper(OriginalQueryPart) { Guid = Guid.NewGuid() };
            // Stored so that cleanup and rollback act on this exact object.
            WrapperForReferences = result;
            return result;
        }

        protected void MaintainReferencesToOriginalQueryPart()
        {
            if (ReplacementDoesNotContainOriginal)
                Query.RemoveQueryPart(WrapperForReferences.Guid, Connection, true, false);
        }

        protected QueryPartWrapper WrapperForReferences { get; private set; }

        /// <summary>
        /// Evaluated on every read. For a container set, the wrapped member's id is searched
        /// instead. Example: replacing [A] with a part that contains [A] finds that id, so no
        /// wrapper is needed; replacing [A] with [C] finds nothing, so a wrapper is added.
        /// </summary>
        protected bool ReplacementDoesNotContainOriginal
        {
            get
            {
                var originalGuid = OriginalQueryPart.Guid;

                OriginalQueryPart.IfIs<SetComponentContainerSet>(sccs => originalGuid = sccs.Member.Value.Guid);

                return QueryPart.FindQueryPart(ReplaceWithQueryPart.ToEnumerable(), originalGuid) == null;
            }
        }
    }
}
