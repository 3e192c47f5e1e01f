/*
 * Provides the shared behaviour of an MDX query whose content is a tree of query parts. Subclasses
 * supply the parts, the command text, copying and the RecurseOnQuery walk, and nearly every method
 * here is built on that walk. A method usually creates a small container object and passes one of
 * its callbacks in as the find predicate, list processor, pre- or post-traverse hook, or stop
 * predicate. These operations cover collecting resource references, refreshing dimensionality
 * until it settles, diagnosing failures, and finding, removing or replacing parts while keeping
 * references to them working. The class also resolves display formats and clones the query.
 * LastDiagnosableException is shared state: while it is set, the automatic dimensionality refresh
 * run after edits is skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.QueryDiagnosis;
using Pelvazo.Collections;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Serializable because Clone can round-trip the whole query through BinaryFormatter; members
    /// marked NonSerialized do not survive that path and are reattached by Clone.
    /// </summary>
    [Serializable]
    public abstract class MdxQuery : IMdxQuery
    {
        /// <summary>
        /// Excluded from serialization, so neither clone path carries it. Clone gives each clone a
        /// new list holding the same provider objects. BinaryFormatter does not run field
        /// initializers, so without that step a deserialized query would hold null here.
        /// </summary>
        [NonSerialized]
        private List<IFilterProvider> _externalFilterProviders = new List<IFilterProvider>();

        /// <summary>
        /// True for boolean template instances, and for formula members whose formula is of Boolean
        /// type. The null-conditional chain yields false for any other part and for a formula
        /// member with no formula. SafeRemove uses it to stop descending.
        /// </summary>
        public static Predicate<IQueryPart> IsBoolean = n => (n is BooleanTemplateInstance || ((n as FormulaMember)?.Formula)?.Type == FormulaType.Boolean);

        public abstract string GetMdxCommandText(string cubeName, ICubeConnectionInfo connectionInfo);
        public abstract void CopyFrom(MdxQuery copyQuery);
        public abstract IEnumerable<IQueryPart> QueryParts { get; }
        /// <summary>
        /// The walk that every helper here relies on. Its arguments are, in order: a predicate
        /// whose matches are returned, a list processor, pre- and post-traverse node hooks, and a
        /// predicate that stops descent below the nodes it matches.
        /// </summary>
        public abstract List<IQueryPart> RecurseOnQuery(Predicate<IQueryPart> findPredicate,
                                                         ProcessList processList,
                                                         PreTraverseProcessNode preTraverseProcessNode,
                                                         PostTraverseProcessNode postTraverseProcessNode,
                                                         Predicate<IQueryPart> doNotRecurseOnPredicate);
        public abstract DomGenerator CreateDomGenerator(ICubeConnectionInfo connection);

        /// <summary>
        /// Exposes the live list, so callers add or remove providers on this query directly.
        /// </summary>
        public ICollection<IFilterProvider> ExternalFilterProviders { get { return _externalFilterProviders; } }

        /// <summary>
        /// Ignored by XML serialization, so the XML-like clone path copies this and RanDiagnosis by
        /// hand.
        /// </summary>
        [XmlIgnore]
        public QueryPartDiagnosisException LastDiagnosableException { get; set; }
        [XmlIgnore]
        public bool RanDiagnosis { get; set; }

        /// <summary>
        /// Collects references through the pre-traverse hook. The stop predicate keeps the walk
        /// from descending below the nodes it matches.
        /// </summary>
        public IEnumerable<IResourceReference> GetResourceReferences()
        {
            var getResourceReferencesContainer = new QueryPartTraversal.GetResourceReferencesContainer();
            RecurseOnQuery(null,
                           null,
                           getResourceReferencesContainer.PreTraverseProcessNode,
                           null,
                           QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember);
            return getResourceReferencesContainer.References;
        }

        /// <summary>
        /// Used after edits such as RemoveQueryPart and ReplaceQueryPart. When a diagnosable
        /// exception is already recorded, the query is known to be broken and nothing is done.
        /// </summary>
        public void TryRefreshDimensionalityIfUnbroken(ICubeConnectionInfo connection)
        {
            if (LastDiagnosableException != null) return;
            // Any failure is logged at debug level and swallowed, so an edit never fails because
            // the follow-up refresh did.
            try
            {
                RefreshDimensionality(new DimensionalityCalculator(connection, this));
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "Error refreshing dimensionality after query modification");
            }
        }

        /// <summary>
        /// Does nothing while any typed template instance is only partially qualified. Otherwise it
        /// repeats full post-order passes until one pass updates no reference.
        /// </summary>
        public virtual void RefreshDimensionality(DimensionalityCalculator dimensionalityCalculator)
        {
            if (GetPartiallyQualifiedTemplateInstances().None())
            {
                // The calculator container gets a snapshot of the top-level parts taken before the
                // passes begin.
                var container = new DimensionalityCalculatorContainer(dimensionalityCalculator, QueryParts.ToArray());
                do
                {
                    // The post-traverse hook sets ReferenceUpdated when a reference changed,
                    // forcing another pass. Dimensionality can then flow through references
                    // regardless of where they sit in the tree, and the loop ends on the first
                    // pass that changes nothing.
                    container.ReferenceUpdated = false;
                    RecurseOnQuery(null, null, null, container.RefreshDimensionalityPostTraverseProcess, QueryPartTraversal.DoNotRecurseOnMissingResource);
                } while (container.ReferenceUpdated);
            }
        }

        /// <summary>
        /// Recalculates one part's dimensionality in place, going through references with a
        /// container built over the whole query.
        /// </summary>
        public static void CalculateDimensionality(IQueryPart queryPart, ICubeConnectionInfo connectionInfo, IMdxQuery query, bool forPercolatingDynamicDimensionality = false)
        {
            // Returns early for a null or empty part, or when the part already has dimensionality
            // that was not marked as percolated. For example, {"[Measures]"} with
            // DimensionalityPercolated false is kept as is. The same set with the flag true is
            // recomputed, and the flag is then cleared.
            if (QueryPart.IsNullOrEmpty(queryPart) ||
                (queryPart.Dimensionality.Any() && !queryPart.DimensionalityPercolated))
            {
                return;
            }
            var container = new DimensionalityCalculatorContainer(new DimensionalityCalculator(connectionInfo, query, forPercolatingDynamicDimensionality), query.QueryParts.ToArray());
            // A QueryPartDiagnosisException propagates unchanged. Any other failure starts a
            // diagnosis set to throw on failure. If that diagnosis does not throw, the original
            // exception goes no further than this catch.
            try
            {
                QueryPartTraversal.RecurseOnQuery(queryPart, null, null, null, container.RefreshDimensionalityPostTraverseProcess, null, out _);
                queryPart.DimensionalityPercolated = false;
            }
            catch (Exception ex) when (!(ex is QueryPartDiagnosisException))
            {
                // error occurred during refresh for whatever reason, so let's dig in and see what we can find
                query.RecurseOnQuery(null, null, null, ClearQueryPartValidatedPostTraverseProcess, null);
                // Before this point, every part's IsValid has been reset so the diagnosis
                // revalidates the whole query rather than trusting earlier results.
                var queryDiagnosis = QueryDiagnosisContainer.ForQuery(query, connectionInfo, forPercolatingDynamicDimensionality);
                queryDiagnosis.ThrowOnDiagnosisFailure = true;
                queryDiagnosis.DoNotRecurseOnReferenceTemplates = true;
                queryDiagnosis.Diagnose(queryPart);
            }
        }

        /// <summary>
        /// Post-traverse hook used by ClearDimensionality. It returns false so it adds nothing to
        /// the parent's childrenResults.
        /// </summary>
        static bool ClearDimensionalityPostTraverseProcess(IQueryPart queryPart, bool childrenResults)
        {
            queryPart.Dimensionality.Clear();
            return false;
        }

        /// <summary>
        /// Resets the tri-state IsValid flag to null on each visited part, and contributes false to
        /// childrenResults.
        /// </summary>
        public static bool ClearQueryPartValidatedPostTraverseProcess(IQueryPart queryPart, bool childrenResults)
        {
            queryPart.IsValid = null;
            return false;
        }

        /// <summary>
        /// Marks external parts for a refresh before running RefreshDimensionality, so those parts
        /// are recomputed too.
        /// </summary>
        void ReprocessDimensionality(DimensionalityCalculator dimensionalityCalculator)
        {
            QueryHelper.MarkExternalQueryPartsForDimensionalityRefresh(QueryParts, false);
            RefreshDimensionality(dimensionalityCalculator);
        }

        internal void ClearDimensionality()
        {
            RecurseOnQuery(null, null, null, ClearDimensionalityPostTraverseProcess, null);
        }

        /// <summary>
        /// Prepares the query for diagnosis by checking cube access, refreshing the connection,
        /// reprocessing dimensionality, expanding set lists and resetting validation, in that
        /// order.
        /// </summary>
        void PreDiagnoseQuery(ICubeConnectionInfo connectionInfo)
        {
            // make sure we  can query cube to begin with
            StaticAdomdDataManagerFactory.CreateAdomdDataManager(connectionInfo).EnsureCanQueryCube(connectionInfo.CubeName);

            // refresh model and server info to pick up changes before doing dimensionality check
            AmoDataManagerFactory.CreateAmoDataManager(connectionInfo).RefreshConnection();

            // Make sure all formula member dimensionality is up-to-date
            var dimensionalityCalculator = new DimensionalityCalculator(connectionInfo, this);
            // The exception filter catches everything except an OlapException with the Extendable
            // error code, which propagates out of this method.
            try
            {
                ReprocessDimensionality(dimensionalityCalculator);

                // replace all sets in set lists with actual sets (list may try to load a set that isn't needed if we do this earlier, so
                // this must be run after dimensionality is percolated and parameterized resources are promoted)
                ReplaceAllSetsInSetLists(connectionInfo);
            }
            catch (Exception ex) when (!(ex is OlapException olapException && olapException.ErrorCode == OlapErrorCode.Extendable))
            {
                // other errors are left to the diagnosis; an extendable query part with no extension passes through,
                // as it could be a nested query that is a problem only when extended by its parent
            }

            // Runs whether or not the block above failed, so the diagnosis that follows starts
            // from unvalidated parts rather than from flags left by the refresh.
            RecurseOnQuery(null, null, null, ClearQueryPartValidatedPostTraverseProcess, null);
        }

        /// <summary>
        /// Full check: PreDiagnoseQuery first, then a diagnosis that throws on failure and does not
        /// recurse into reference templates.
        /// </summary>
        public void RefreshDimensionalityAndDiagnose(ICubeConnectionInfo connectionInfo)
        {
            PreDiagnoseQuery(connectionInfo);

            var queryDiagnosis = QueryDiagnosisContainer.ForQuery(this, connectionInfo);
            queryDiagnosis.ThrowOnDiagnosisFailure = true;
            queryDiagnosis.DoNotRecurseOnReferenceTemplates = true;
            Diagnose(queryDiagnosis);
        }

        /// <summary>
        /// Lighter than RefreshDimensionalityAndDiagnose. It does not check the cube or reprocess
        /// dimensionality, does not turn on throwing, and returns the collected diagnoses to the
        /// caller.
        /// </summary>
        public IEnumerable<QueryPartDiagnosis> GetDiagnosisResults(ICubeConnectionInfo connection)
        {
            var queryDiagnosis = QueryDiagnosisContainer.ForQuery(this, connection);
            queryDiagnosis.DoNotRecurseOnReferenceTemplates = true;
            Diagnose(queryDiagnosis);
            return queryDiagnosis.Diagnoses;
        }

        /// <summary>
        /// Virtual so subclasses can change what the container diagnoses. By default it diagnoses
        /// the whole query.
        /// </summary>
        protected virtual void Diagnose(IQueryDiagnosisContainer queryDiagnosisContainer)
        {
            queryDiagnosisContainer.Diagnose(this);
        }

        /// <summary>
        /// This has to be done last minute before executing a query because of the problems with Analysis
        /// Services 2000's Lookup-by-name (for making lists of named sets).  It doesn't work if you have 
        /// two sets with the same name, even in separate cubes.  So we call this function right before
        /// executing to make sure we're not making calls to the server with query parts that might not be
        /// involved in the query.
        /// </summary>
        void ReplaceAllSetsInSetLists(ICubeConnectionInfo connection)
        {
            // Uses the post-traverse hook, so each set list is expanded after its children have
            // been visited.
            var replaceAllSetsInSetListsContainer = new ReplaceAllSetsInSetListsContainer(this, connection);
            RecurseOnQuery(null, 
                           null, 
                           null, 
                           replaceAllSetsInSetListsContainer.ReplaceAllSetsInSetListsPostTraverseProcess, 
                           null);
        }

        /// <summary>
        /// Holds one part builder and one timeout, created once for the whole walk and shared by
        /// every visited node.
        /// </summary>
        class ReplaceAllSetsInSetListsContainer
        {
            readonly GarmeFen.Resources.Query.QueryBuilders.QueryPartBuilder _queryBuilder;
            readonly OlapTimeout _timeout;

            public ReplaceAllSetsInSetListsContainer(MdxQuery query, ICubeConnectionInfo connection)
            {
                _queryBuilder = new GarmeFen.Resources.Query.QueryBuilders.QueryPartBuilder(query, connection);
                _timeout = new OlapTimeout(connection);
            }

            public bool ReplaceAllSetsInSetListsPostTraverseProcess(IQueryPart queryPart, bool childrenResults)
            {
                // Checked at every visited node, not only at set lists, so a slow expansion is cut
                // off at the connection's timeout.
                _timeout.AssertOk();
                switch (queryPart)
                {
                    case SetList setList:
                        // Iterates over a snapshot because the loop removes entries from
                        // setList.Sets and inserts new ones.
                        foreach (var set in setList.Sets.ToArray())
                        {
                            // The index is looked up by Guid, so the
                            // removal targets the set's current position even if an earlier
                            // AddToSetList inserted more than one entry ahead of it.
                            var indexToReplace = setList.Sets.FindIndex(qp => qp.Guid == set.Guid);
                            setList.Sets.RemoveAt(indexToReplace);
                            try
                            {
                                // Inserts the replacement entries at the freed index.
                                _queryBuilder.AddToSetList(setList, set, indexToReplace);
                            }
                            catch (Exception)
                            {
                                // On failure, puts the original set back at its old index and
                                // rethrows. Sets handled earlier in the loop stay replaced.
                                setList.Sets.Insert(indexToReplace, set);
                                throw;
                            }
                        }
                        break;
                }
                // Returns false so the hook contributes nothing to childrenResults.
                return false;
            }
        }

        public IEnumerable<TypedTemplateInstance> FindParameterizedTemplateInstances()
        {
            return QueryParameterFinder.FindParameterizedTemplateInstances(QueryParts);
        }

        /// <summary>
        /// Keeps nodes whose IsFullyQualified() is false. A non-template node yields null, which is
        /// not equal to false, so it is left out. The walk does not descend past missing resources.
        /// </summary>
        public IReadOnlyList<TypedTemplateInstance> GetPartiallyQualifiedTemplateInstances()
        {
            return
                RecurseOnQuery(qp => (qp as TypedTemplateInstance)?.IsFullyQualified() == false, null,null, null, QueryPartTraversal.DoNotRecurseOnMissingResource)
                    .Cast<TypedTemplateInstance>()
                    .ToArray();
        }

        /// <summary>
        /// Follows references out of the part, including into targets outside its subtree. Returns
        /// true when any reachable typed template instance has a usable template resource flagged
        /// ReferencesOppositeAxis; IsUsable is checked before ResourceForRead is read.
        /// </summary>
        public bool QueryPartReferencesOppositeAxis(IQueryPart queryPart)
        {
            var templateInstances = RecurseOnQueryPartReferences(queryPart, 
                                                                 qp => (qp as TypedTemplateInstance)?.TemplateInstance?.TemplateResource.IsUsable == true &&
                                                                       ((qp as TypedTemplateInstance).TemplateInstance.TemplateResource.ResourceForRead.ReferencesOppositeAxis),
                                                                 null,
                                                                 null,
                                                                 null,
                                                                 null);
            return templateInstances.Any();
        }

        /// <summary>
        /// Public entry to the reference-following walk. It starts with an empty stack for cycle
        /// detection and a local result flag that is discarded.
        /// </summary>
        public IReadOnlyList<IQueryPart> RecurseOnQueryPartReferences(IQueryPart queryPart,
                                                                       Predicate<IQueryPart> findPredicate,
                                                                       ProcessList processList = null,
                                                                       PreTraverseProcessNode preTraverseProcessNode = null,
                                                                       PostTraverseProcessNode postTraverseProcessNode = null,
                                                                       Predicate<IQueryPart> doNotRecurseOnPredicate = null)
        {
            var childrenPostProcessResult = false;
            return RecurseOnReferenceQueryPart(queryPart, 
                                               findPredicate, 
                                               processList, 
                                               preTraverseProcessNode, 
                                               postTraverseProcessNode, 
                                               doNotRecurseOnPredicate, 
                                               ref childrenPostProcessResult,
                                               new Stack<IQueryPart>());
        }

        /// <summary>
        /// This is a special case, since the reference query part may point to a
        /// query part that is outside of the hierarchy of the one passed in.
        /// </summary>
        IReadOnlyList<IQueryPart> RecurseOnReferenceQueryPart(IQueryPart queryPart,
                                                               Predicate<IQueryPart> findPredicate,
                                                               ProcessList processList,
                                                               PreTraverseProcessNode preTraverseProcessNode,
                                                               PostTraverseProcessNode postTraverseProcessNode,
                                                               Predicate<IQueryPart> doNotRecurseOnPredicate,
                                                               ref bool childrenPostProcessResult,
                                                               Stack<IQueryPart> stack)
        {
            // When the part is a reference, the walk starts at its target, searched across the
            // whole query. When the part is not a reference, or the target is not found, the walk
            // starts at the part itself.
            IQueryPart currentQueryPart = null;
            IfIsUtils.IfIs<ReferenceQueryPart>(queryPart, referenceQueryPart => { currentQueryPart = FindQueryPart(referenceQueryPart.ReferenceId); });
            if (currentQueryPart == null)
            {
                currentQueryPart = queryPart;
            }
            // The stack holds the parts passed in, meaning the references being followed, not
            // their targets.
            stack.Push(queryPart);
            // Matches both the caller's predicate and every ReferenceQueryPart. References found
            // this way are the next hops, so the caller's hooks run on each referenced subtree as
            // well.
            var referenceQueryParts = QueryPartTraversal.RecurseOnQuery(
                                                                        currentQueryPart,
                                                                        qp => (findPredicate?.Invoke(qp) == true) || qp is ReferenceQueryPart,
                                                                        processList,
                                                                        preTraverseProcessNode,
                                                                        postTraverseProcessNode,
                                                                        doNotRecurseOnPredicate,
                                                                        out var returned);
            // Accumulates the post-process result across every nested walk through the ref
            // parameter.
            childrenPostProcessResult = childrenPostProcessResult || returned;
            // A reference that also satisfies the caller's predicate is reported but not followed.
            // With no predicate, every reference found is followed.
            var queryPartsToFollowThroughMore = referenceQueryParts.Where(qp => findPredicate == null || !findPredicate(qp)).ToArray();
            // Throws when a reference to be followed is already on the current path. For example,
            // if R1 leads to a part containing R2, and R2 leads back to a part containing R1, the
            // second visit to R1 throws.
            if (queryPartsToFollowThroughMore.Any(stack.Contains))
            {
                throw new CircularReferenceException();
            }
            // Only parts satisfying the caller's predicate are returned. With a null predicate,
            // the list receives nothing from this level.
            var foundQueryParts = referenceQueryParts.Where(qp => findPredicate?.Invoke(qp) == true).ToList();
            foreach (var qp in queryPartsToFollowThroughMore)
            {
                foundQueryParts.AddRange(RecurseOnReferenceQueryPart(qp,
                                                                     findPredicate,
                                                                     processList,
                                                                     preTraverseProcessNode,
                                                                     postTraverseProcessNode,
                                                                     doNotRecurseOnPredicate,
                                                                     ref childrenPostProcessResult,
                                                                     stack));
            }
            // Popped on the way out, so the same reference can be reached again along an unrelated
            // path without being mistaken for a cycle.
            stack.Pop();
            return foundQueryParts;
        }

        /// <summary>
        /// Get all partially qualified template instances, based upon whether IsFullyQualified is false on the instance.
        /// </summary>
        public static IReadOnlyList<TypedTemplateInstance> GetPartiallyQualifiedTemplateInstances(IEnumerable<IQueryPart> queryParts)
        {
            return
                queryParts.RecurseOnQueryParts(n => (n as TypedTemplateInstance)?.IsFullyQualified() == false)
                    .Cast<TypedTemplateInstance>()
                    .ToArray();
        }

        /// <summary>
        /// The find predicate records whether the node it just tested matched, and the stop
        /// predicate reads that flag. When both run on the same node, the walk does not descend
        /// below the match. Missing resources are skipped only when ignoreMissingResources is true.
        /// </summary>
        public virtual IQueryPart FindQueryPart(Guid id, bool ignoreMissingResources = false)
        {
            var found = false;
            var found1 = RecurseOnQuery(n => found = n.Guid == id, null, null, null, n => found || 
                                                                                          ignoreMissingResources && 
                                                                                          QueryPartTraversal.DoNotRecurseOnMissingResource(n));
            // Returns the first match in traversal order, or null when none is found. If Guids are
            // duplicated, later matches are ignored.
            return found1.Count == 0 ? null : found1[0];
        }

        /// <summary>
        /// Find a query part, but not in a different resource (CalcMember or NamedSet), like FindQueryPart( ) does recurses into resources.
        /// If it finds a query part in another resource, it will return null.
        /// </summary>
        [CanBeNull]
        public IQueryPart FindLocalQueryPart(Guid id)
        {
            // Same flag technique as FindQueryPart, but descent also stops at another resource's
            // boundary. A part that lives only inside a referenced calculated member or named set
            // therefore yields null.
            var found = false;
            var found1 = RecurseOnQuery( qp => found = qp.Guid == id, 
                                         null, 
                                         null, 
                                         null, 
                                         n => found || DoNotRecurseIntoAnotherResource(n));
            return found1.FirstOrDefault();
        }

        /// <summary>
        /// Defines the boundary of "another resource" for FindLocalQueryPart and
        /// ReplaceReferencesWithClone. Overriding it changes both.
        /// </summary>
        protected virtual bool DoNotRecurseIntoAnotherResource(IQueryPart queryPart)
        {
            return QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember(queryPart);
        }

        /// <summary>
        /// Used to easily remove and replace internal query part references with clones.  Cannot remove whole query parts.
        /// </summary>
        public static void SafeRemove(IQueryPart ascendantQueryPart, Predicate<IQueryPart> removePredicate, Func<IQueryPart, bool> doNotRecurseOn = null)
        {
            if (doNotRecurseOn == null)
            {
                // Defaults to excluding nothing, so the stop predicate below can call it
                // unconditionally.
                doNotRecurseOn = _ => false;
            }

            // Make sure we don't recurse into any boolean template instances and
            // cause our resource promotion to pick up parameters that aren't needed.
            foreach (var queryPart in QueryPartTraversal.RecurseOnQuery(
                                                                     ascendantQueryPart,
                                                                     removePredicate,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     qp => doNotRecurseOn(qp) || IsBoolean(qp) || removePredicate(qp),
                                                                     out _)
                                                                )
            {
                // The ancestry's first element is the nearest parent. A match with no parent
                // inside ascendantQueryPart falls through every case and is kept.
                var parentQueryPart = QueryPartTraversal.GetAncestry(ascendantQueryPart, queryPart)
                                                           .FirstOrDefault();
                bool shouldRemove;
                // Inside a tuple, member set or set list, the matching part is removed directly.
                if (parentQueryPart is Tuple
                    || parentQueryPart is MemberSet // parent level set member
                    || parentQueryPart is SetList)
                {
                    shouldRemove = true;
                }
                else if (parentQueryPart is NumericTemplateInstance && QueryPart.IsMeasuresOnly(parentQueryPart.Dimensionality))
                {
                    RemoveQueryPartInternal(ascendantQueryPart, parentQueryPart.Guid);
                    continue;
                }
                else
                {
                    shouldRemove = false;
                    // A SetComponentContainerSet parent is removed as a whole. Any other parent
                    // leaves the match in place.
                    if (parentQueryPart is SetComponentContainerSet namedSet)
                    {
                        RemoveQueryPartInternal(ascendantQueryPart, namedSet.Guid);
                        continue;
                    }
                }

                if (shouldRemove)
                {
                    RemoveQueryPartInternal(ascendantQueryPart, queryPart.Guid);
                }
            }
        }

        /// <summary>
        /// This will remove a query part, then put in any clones of that query part in its place.
        /// </summary>
        public void RemoveQueryPart(Guid id, ICubeConnectionInfo connection, bool maintainReferences, bool refreshDimensionality)
        {
            // Clones are installed before the removal, so references into the doomed subtree are
            // retargeted while its parts can still be found.
            if (maintainReferences)
            {
                ReplaceReferencesWithClone(id);
            }
            // Removal is by Guid across the whole query.
            RemoveQueryPartInternal(id);
            // The refresh is optional and is skipped while the query is known to be broken.
            if (refreshDimensionality)
            {
                TryRefreshDimensionalityIfUnbroken(connection);
            }
        }

        void ReplaceReferencesWithClone(Guid id)
        {
            // Starts by collecting, keyed by Guid, every part in the subtree about to be deleted.
            var topQueryPartBeingDeleted = FindQueryPart(id);
            var queryPartsToBeRemoved = new[] { topQueryPartBeingDeleted }.RecurseOnQueryParts(_ => true, null, null, null, QueryPartTraversal.DoNotRecurseOnMissingResource).ToDictionarySafe(qp => qp.Guid);

            // Gathers references outside the part being deleted, ignoring ReferencePin and not
            // crossing into other resources. References inside the deleted part are not collected
            // because they disappear with it. The references are then grouped by target and kept
            // only when the target lies in the deleted subtree.
            var referencesToRemovedParts = RecurseOnQuery(qp => qp is ReferenceQueryPart && !(qp is ReferencePin), null, null, null, qp => qp.Guid == id || DoNotRecurseIntoAnotherResource(qp))
                .Cast<ReferenceQueryPart>()
                .GroupBy(r => r.ReferenceId)
                .Where(g => queryPartsToBeRemoved.ContainsKey(g.Key))
                .ToDictionary(g => g.Key);
            // Computed only on first use: the resource ids of named set instances that remain
            // outside the deleted subtree.
            var namedSetsElsewhereInQuery = new Lazy<HashSet<Guid>>(
                                                                    () => RecurseOnQuery(
                                                                                         qp => qp is PelvazoNamedSetInstance,
                                                                                         null,
                                                                                         null,
                                                                                         null,
                                                                                         null)
                                                                          .Cast<PelvazoNamedSetInstance>()
                                                                          .Where(ns => !queryPartsToBeRemoved.ContainsKey(ns.Guid))
                                                                          .ToHashSet(ns => ns.NamedSetResource.Id));

            // 1) If possible, replace triggering query part with a clone of itself (for use by reference query parts).

            // Get representative clone for reference query parts if it isn't in a named set or a description formula, but we may not find any valid query parts.

            bool ReferenceTargetIsInANamedSet(IQueryPart referenceTarget)
            {
                // Looks along the path from the deleted root to the target. It is true when a
                // named set instance on that path is itself referenced, or when its resource is
                // also used elsewhere in the query; such a target gets no clone.
                return QueryPartTraversal.GetAncestry(topQueryPartBeingDeleted, referenceTarget)
                                           .OfType<PelvazoNamedSetInstance>()
                                           .ToArray()
                                           .Any(ns => referencesToRemovedParts.ContainsKey(ns.Guid) ||
                                                      namedSetsElsewhereInQuery.Value.Contains(ns.NamedSetResource.Id));
            }
            
            // Picks the node to be swapped for the clone, which is the parent of one of the
            // references in the group.
            IQueryPart GetRepresentativeReferencedQueryPart(IEnumerable<ReferenceQueryPart> referenceGroup)
            {
                IQueryPart backupReferenceParent = null;
                // Select is lazy and FirstOrDefault stops at the first non-null result, so
                // references after the chosen one are never examined.
                var referenceParent = referenceGroup.Select(reference =>
                        {
                            var ancestry = QueryPartTraversal.GetAncestry(this, reference.Guid);
                            // A reference held in a HideInUi field of its grandparent template
                            // instance is never chosen.
                            if (ancestry.ElementAtOrDefault(1) is TypedTemplateInstance templateInstance &&
                                templateInstance.GetFieldContainingQueryPart(reference.Guid) is { } field &&
                                templateInstance.Fields[field].FieldType == FieldType.HideInUi)
                            {
                                return null;
                            }
                            var referenceTarget = ancestry.First();
                            // A parent carrying template instances is remembered only as a
                            // fallback, and only the first such parent is kept. For example, if
                            // R1's parent has template instances and R2's parent has none, R2's
                            // parent wins. If only R1 exists, R1's parent is used.
                            if (referenceTarget is ITemplateAugmentable referenceTargetTemplateAugmentable &&
                                referenceTargetTemplateAugmentable.TemplateInstances.Any())
                            {
                                if (backupReferenceParent == null)
                                {
                                    backupReferenceParent = referenceTarget;
                                }
                                return null;
                            }

                            return referenceTarget;
                        })
                        .NotNull()
                        .FirstOrDefault();
                referenceParent = referenceParent ?? backupReferenceParent;
                return referenceParent;
            }

            foreach (var referenceGroup in referencesToRemovedParts.Values)
            {
                var queryPartToBeRemoved = queryPartsToBeRemoved[referenceGroup.Key];
                if (ReferenceTargetIsInANamedSet(queryPartToBeRemoved))
                {
                    continue;
                }

                var referenceParent = GetRepresentativeReferencedQueryPart(referenceGroup);

                if (referenceParent == null)
                {
                    continue;
                }

                // The clone of the deleted target is boxed if needed and then given fresh Guids
                // throughout.
                var replacement = WrapNonBoxingFormulaMember(QueryPart.Clone(queryPartToBeRemoved));
                QueryPart.UpdateGuids(new[]{replacement});
                // Copies the template instances of the node being replaced onto the clone, with
                // new Guids, so its augmentations carry over.
                if (referenceParent is ITemplateAugmentable sourceTemplateAugmentable &&
                    replacement is ITemplateAugmentable replacementTemplateAugmentable)
                {
                    replacementTemplateAugmentable.TemplateInstances
                                                  .AddRange(QueryPart.CloneAndUpdateGuids(sourceTemplateAugmentable.TemplateInstances)
                                                                 .Cast<TypedTemplateInstance>());
                }
                // The chosen parent, and the reference inside it, leave the query here, and the
                // clone takes their place.
                ReplaceQueryPartInternal(referenceParent, replacement);
                replacement.Guid = referenceParent.Guid; // For representative clone, reuse old guid.
                // Every reference in the group, including any that sat in the replaced parent, now
                // points to the clone.
                foreach (var reference in referenceGroup)
                {
                    reference.SetReference(replacement);
                }
            }
        }

        /// <summary>
        /// If the query part to replace is a formula member (CalcMemberInstance AKA Formula Member in UI),
        /// and it has template instances on the formula and therefore can't be cloned, it
        /// will create a new template instance wrapper with a null formula named to the field name,
        /// and put the templatable instance (say, an aggregate) into the field by default.
        /// It will also change the reference on the FormulaMember instance to point to a field value
        /// of the new TemplateInstance.
        /// </summary>
        static IQueryPart WrapNonBoxingFormulaMember(IQueryPart replacement)
        {
            // Only formula members flagged as template field containers are boxed. Every other
            // part is returned unchanged.
            if (replacement is FormulaMember formulaMember && formulaMember.TemplateFieldContainer)
            {
                // We have to verify that it's not a template instance, and verify that it's not
                // a field wrapper.  If it's a field wrapper, we have to create a field wrapper
                // template instance for it and reset it.
                var boxingTemplateInstance = TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CustomFormula);
                var field = boxingTemplateInstance.TemplateInstance.DefaultField;
                // The original formula member object becomes the default field's value in the new
                // instance.
                boxingTemplateInstance.SetInstanceValue(field, replacement);
                boxingTemplateInstance.Name = formulaMember.TemplateFieldContainerName;
                // The formula member's container name is replaced with text formatted from the
                // box's name and the field's name, after the box has taken the old name.
                formulaMember.TemplateFieldContainerName =
                    new LocalizableString(Pelvazo.Query.QueryParts.TemplateInstances.TemplateInstanceText.ReferenceableTemplateFormula.FormatLocal(boxingTemplateInstance.Name, boxingTemplateInstance.Fields[field].Name));
                // The caller receives a new FormulaMember that wraps the box, not the original
                // member.
                replacement = new FormulaMember(boxingTemplateInstance);
            }

            return replacement;
        }

        /// <summary>
        /// Uses the list processor over the whole query, removing the part with this Guid from
        /// whichever list holds it.
        /// </summary>
        protected virtual void RemoveQueryPartInternal(Guid id)
        {
            var container = new RemoveQueryPartContainer(id);
            RecurseOnQuery(null, container.RemoveProcessList, null, null, null);
        }

        /// <summary>
        /// Static form limited to the subtree under queryPart.
        /// </summary>
        public static void RemoveQueryPartInternal(IQueryPart queryPart, Guid id)
        {
            var container = new RemoveQueryPartContainer(id);
            QueryPartTraversal.RecurseOnQuery(queryPart, null, container.RemoveProcessList, null, null, null, out _);
        }

        /// <summary>
        /// Same as ReplaceQueryPart,- it's just not explicit about it being in the same hierarchy.
        /// May return fewer query parts than the count of queryPart instances.
        /// May replace by attempting to clone the queryPart property multiple times with new guid references.
        /// </summary>
        public virtual IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart, ICubeConnectionInfo connection)
        {
            // Passes the same part as both the part to find and its replacement.
            return ReplaceQueryPart(queryPart, queryPart, connection);
        }

        /// <summary>
        /// Replaces a query part with another query part. Finds all references in the query or named set
        /// pointing to the original query part and make them point to the new one. Can result in multiple
        /// replacements of the desired query part, because existing references will be replaced by clones
        /// of the reference's new query part.
        /// 
        /// May return fewer query parts than the count of queryPart instances.
        /// May replace by attempting to clone the queryPart property multiple times with new guid references.
        /// </summary>
        public virtual IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart,
                                                                IQueryPart replaceWithQueryPart,
                                                                ICubeConnectionInfo connection)
        {
            // A connection is required even when the query is already broken, because the
            // container is always built with one.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            var replaceQueryPartContainer = new ReplaceQueryPartContainer(queryPart, replaceWithQueryPart, this, connection);
            // The stop predicate returns true once the container reports success, so the walk
            // stops descending anywhere after the replacement is made.
            RecurseOnQuery(null,
                           replaceQueryPartContainer.ReplaceProcessList,
                           null,
                           null,
                           _ => replaceQueryPartContainer.Success);
            // After the replacement, dimensionality is refreshed unless the query is known to be
            // broken. The result is whatever replacements the container recorded.
            TryRefreshDimensionalityIfUnbroken(connection);
            return replaceQueryPartContainer.FinalReplacementQueryParts;
        }

        /// <summary>
        /// Static variant limited to containerQueryPart. It does not refresh dimensionality
        /// afterwards.
        /// </summary>
        public static void ReplaceQueryPart(IQueryPart containerQueryPart, 
                                            IQueryPart queryPart, 
                                            IQueryPart replaceWithQueryPart,
                                            ICubeConnectionInfo connection,
                                            MdxQuery query)
        {
            var replaceQueryPartContainer = new ReplaceQueryPartContainer(queryPart, replaceWithQueryPart, query, connection);
            QueryPartTraversal.RecurseOnQuery(containerQueryPart, 
                                               null,
                                               replaceQueryPartContainer.ReplaceProcessList,
                                               null,
                                               null,
                                               _ => replaceQueryPartContainer.Success,
                                               out _);
        }

        /// <summary>
        /// Plain swap that handles no references, needs no connection and does not refresh
        /// dimensionality. Descent stops once the replacer succeeds.
        /// </summary>
        public void ReplaceQueryPartInternal(IQueryPart queryPart, IQueryPart replaceWithQueryPart)
        {
            var replaceInternalQueryPartReplacer = new InternalQueryPartReplacer(queryPart, replaceWithQueryPart);
            RecurseOnQuery(null, replaceInternalQueryPartReplacer.ReplaceProcessList, null, null, _ => replaceInternalQueryPartReplacer.Success);
        }

        /// <summary>
        /// Gets formatting info for a query part (uses template instances like format templates).
        /// </summary>
        public static QueryPartFormat GetFormat(IQueryPart queryPart, ICubeDefinition cubeDef, IMdxQuery query)
        {
            // Returns null for any part type not listed below.
            QueryPartFormat format = null;
            switch(queryPart)
            {
                case FormulaMember formulaMember:
                    // A formula member takes the format of the first formula component that yields
                    // one.
                    format = GetFormat(formulaMember.Formula, cubeDef, query);
                    break;
                case PelvazoCalculatedMemberInstance calculatedMember when calculatedMember.CalculatedMemberResource.IsUsable:
                    format = GetFormat(calculatedMember.CalculatedMemberResource.ResourceForRead.Formula, cubeDef, query);
                    // A known number format on the calculated member overrides the Format from its
                    // formula and keeps that format's Culture. The value is passed through
                    // EscapeByDoubling for single quotes.
                    if (calculatedMember.CalculatedMemberResource.ResourceForRead.NumberFormat.FormatType != NumberFormatType.Unknown)
                    {
                        var value = MdxFormatString.ToMdxFormatString(calculatedMember.CalculatedMemberResource.ResourceForRead.NumberFormat);
                        if (value != null)
                        {
                            if (format == null) format = new QueryPartFormat();
                            format.Format = value.EscapeByDoubling("'");
                        }
                    }
                    break;
                case NumericTemplateInstance numericTemplateInstance:
                    format = GetFormat(numericTemplateInstance, cubeDef, query);
                    break;
                case Measure measure:
                    // The measure's format and culture come from cube metadata. A measure missing
                    // from the cube throws a diagnosis exception tagged FieldIdNotFound instead of
                    // returning null.
                    var member = cubeDef.GetMeasure(measure.UniqueName);
                    if(member == null)
                    {
                        var e = new QueryPartDiagnosisException(queryPart.Guid, $"Measure {measure.UniqueName} not found in cube", 
                            GarmeFen.Resources.Query.QueryText.Error_MeasureNotFound.FormatWith(measure.UniqueName, string.Empty), Pelvazo.Query.QueryText.Error_Query)
                        { ErrorCode = OlapErrorCode.FieldIdNotFound };
                        throw e;
                    }
                    format = new QueryPartFormat { Format = member.DefaultFormat, Culture = member.DefaultCulture };
                    break;
                // Matches only when the hierarchy's first dimensionality entry is exactly
                // "[Measures]". It then uses the cube's default measure and yields null if the
                // cube has none.
                case Hierarchy hierarchy when hierarchy.Dimensionality.FirstOrDefault() == "[Measures]":
                    var measureToGetDefaultFormatOn = cubeDef.DefaultMeasure;
                    if (measureToGetDefaultFormatOn != null)
                    {
                        format = new QueryPartFormat { Format = measureToGetDefaultFormatOn.DefaultFormat, Culture = measureToGetDefaultFormatOn.DefaultCulture };
                    }
                    break;
                case Tuple tuple:
                    // A tuple takes the format of the first member that yields one, in member
                    // order.
                    format = tuple.Members.Select(component => GetFormat(component, cubeDef, query)).NotNull().FirstOrDefault();
                    break;
                case ReferenceMember referenceMember:
                    // A reference member is resolved against the query's top-level parts, and the
                    // target's format is used.
                    format = GetFormat(referenceMember.GetReference(query.QueryParts), cubeDef, query);
                    break;
            }
            // A format without a culture falls back to the current formatting culture. This
            // applies to every case, including nested results.
            if (format != null && format.Culture == null)
            {
                format.Culture = CurrentCultures.Formatting;
            }
            return format;
        }

        /// <summary>
        /// Starts from the format of the part in the template's format field, if that field is set
        /// and holds a query part.
        /// </summary>
        static QueryPartFormat GetFormat(TypedTemplateInstance numericTemplateInstance, ICubeDefinition cubeDef, IMdxQuery query)
        {
            QueryPartFormat format = null;

            var field = numericTemplateInstance.TemplateInstance.FormatField;
            if (field.IsNotEmpty())
            {
                if (numericTemplateInstance.TemplateInstance.GetInstanceValue(field) is IQueryPart qp)
                {
                    format = GetFormat(qp, cubeDef, query);
                }
            }
            // A non-empty FormatString on the template overrides Format but keeps any Culture
            // taken from the format field.
            if (numericTemplateInstance.TemplateInstance.FormatString.IsNotEmpty())
            {
                if (format == null) format = new QueryPartFormat();
                format.Format = numericTemplateInstance.TemplateInstance.FormatString;
            }
            return format;
        }

        static QueryPartFormat GetFormat(Formula formula, ICubeDefinition cubeDef, IMdxQuery query)
        {
            // Components are tried in order, and the first non-null format wins.
            return formula.Components.Select(c => GetFormat(c, cubeDef, query))
                          .NotNull()
                          .FirstOrDefault();
        }

        /// <summary>
        /// Clones using BinaryFormatter.  Overridable for faster clone methods.  Also updates Guids appropriately.
        /// </summary>
        public virtual MdxQuery Clone()
        {
            // The cloning path is chosen by a global switch.
            if (CoreSwitch.CloneQueriesLikeXml.Enabled)
            {
                var clone = Cloner.CloneLikeXml(this);
                // Members excluded from XML serialization are copied by hand. The clone gets a new
                // provider list sharing the same provider objects.
                clone._externalFilterProviders = ExternalFilterProviders.ToList();
                clone.LastDiagnosableException = LastDiagnosableException;
                clone.RanDiagnosis = RanDiagnosis;
                return clone;
            }
            else
            {
                var binaryFormatter = new BinaryFormatter();
                using (var memoryStream = new MemoryStream())
                {
                    // The whole object graph reachable from this query is serialized, except
                    // members marked NonSerialized.
                    binaryFormatter.Serialize(memoryStream, this);
                    // Rewinds the stream, because serializing leaves the position at the end.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    var result = (MdxQuery)binaryFormatter.Deserialize(memoryStream);
                    // The provider list is the only member reattached here, because it is
                    // NonSerialized.
                    result._externalFilterProviders = ExternalFilterProviders.ToList();
                    return result;
                }
            }
        }
    }
}
