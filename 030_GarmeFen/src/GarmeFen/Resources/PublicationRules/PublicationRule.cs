namespace GarmeFen.Resources.PublicationRules
{
    #region Namespace Imports

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Serilog;
    using Pelvazo.Attributes;
    using GarmeFen.Core;
    using GarmeFen.Core.Http;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Persistence;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Resources.DataSources;
    using GarmeFen.Core.Resources.Events;
    using GarmeFen.Core.Security;
    using GarmeFen.Core.Settings;
    using GarmeFen.Core.Uniques;
    using GarmeFen.Resources.DataSources;
    using GarmeFen.Resources.Events;
    using GarmeFen.Resources.Query;
    using GarmeFen.Resources.Query.Filters;
    using GarmeFen.Resources.RichTextObjects;
    using Pelvazo.Collections;
    using Pelvazo.CubeModel;
    using Pelvazo.Olap.Adomd;
    using Pelvazo.Olap.Query;
    using Pelvazo.Query;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.Diagnosis;
    using Pelvazo.Query.Filters;
    using Pelvazo.Query.QueryParts;
    using Pelvazo.Query.SchemaRemapping;
    using Pelvazo.Serialization;
    using Pelvazo.Text;
    using Pelvazo.Utilities;
    using NodaTime;
    using Pelvazo.Query.Connections;
    using GarmeFen.Resources.Charts;
    using GarmeFen.Resources.Diagnosis;

    #endregion

    /// <summary>
    /// Defines the rule which specifies when a <see cref="Publication"/> should be generated and published.
    /// </summary>
    /// <seealso cref="GarmeFen.Core.Resources.Resource" />
    /// <seealso cref="GarmeFen.Resources.Events.ISlicingAction" />
    [Serializable]
    [ResourceTypeInfo(typeof(PublicationRuleTypeInfo))]
    public class PublicationRule : Resource, ISlicingAction, IAction, IFilterProvider, IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections, IUsesConnectionKeys, INotifyOnExport, IDiagnosable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PublicationRule"/> class.
        /// </summary>
        public PublicationRule()
        {
        }

        #endregion

        #region Private Members

        private SerializableDictionary<SecurityPrincipal, Guid> _publishToPortalRecipients = new SerializableDictionary<SecurityPrincipal, Guid>();

        /// <summary>
        /// If true, then filters specified on the rule will be used to limit what the members are slicing a new publication by.
        /// If false, all distinct values will be returned by the slicing member's hierarchy and slice new publications by
        /// these values.
        /// </summary>
        private bool _filterConditions = true;

        private SerializableDictionary<string, ActionArtifact> _memberArtifacts = new SerializableDictionary<string, ActionArtifact>();
        private CompositeEvent _compositeEvent = new CompositeEvent();
        private bool _disabled;
        /// <summary>
        /// Cache behind RecipientMembers; null means not yet generated.
        /// </summary>
        private IReadOnlyCollection<IPelvazoMember> _members;

        /// <summary>
        /// The User that is publishing the publication rule. This will be is used to determine what can be accessed when
        /// evaluating the rule and generating the report
        /// </summary>
        private User _runAsUser;

        #endregion

        #region Public

        /// <summary>
        /// Publisher instance for this PublicationRule instance
        /// </summary>
        /// <value>The publisher.</value>
        public static IPublicationRulePublisher Publisher { get; set; }

        /// <summary>
        /// Gets or sets where this publication should be distributed
        /// </summary>
        /// <value>The destination.</value>
        /// <remarks>
        /// If this PublicationDestination instance to be used as actual configuration of the destination, then that instance is stored with
        /// this PublicationRule instance as the parent.
        /// </remarks>
        [NotNull]
        public PublicationDestination Destination { get; set; } = new EmailPublicationDestination();

        /// <summary>
        /// Publish To Portal Recipients that are being contacted through this publication rule.
        /// </summary>
        /// <value>
        /// The portal recipients.
        /// </value>
        public SerializableDictionary<SecurityPrincipal, Guid> PublishToPortalRecipients
        {
            get
            {
                return _publishToPortalRecipients;
            }

            // The setter exists for XML deserialization only; code should change the dictionary in
            // place.
            [ForXmlSerializationOnly]
            set
            {
                _publishToPortalRecipients = value;
            }
        }

        public LocalizableString Subject { get; set; } = new LocalizableString();
        public ResourceReference<RichTextObject> Message { get; set; } = new ResourceReference<RichTextObject>(new RichTextObject());

        /// <summary>
        /// These slicer proxies are used to determine who is a recipient to this publication.
        /// If multiple sets are provided in the slicer, then they will be specified into separate publication recipient groups.
        /// </summary>
        public SetList RecipientsSlicer { get; set; } = new SetList();

        /// <summary>
        /// If true, then filters specified on the rule will be used to limit what the members are slicing a new publication by.
        /// If false, all distinct values will be returned by the slicing member's hierarchy and slice new publications by
        /// these values.
        /// </summary>
        public bool FilterConditions
        {
            get { return _filterConditions; }
            set { _filterConditions = value; }
        }

        /// <summary>
        /// Gets or sets the filters applied by this rule.
        /// </summary>
        public FilterCollection Filters { get; set; } = new FilterCollection();

        /// <summary>
        /// Gets or sets the placeholder sizes, keyed by id.
        /// </summary>
        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new SerializableDictionary<Guid, int>();

        /// <summary>
        /// Get-only so the list instance is never replaced.
        /// </summary>
        public List<Recipient> AllRecipients { get; } = new List<Recipient>();

        /// <summary>
        /// Gets or sets the artifact holding the result of the latest evaluation.
        /// </summary>
        public ActionArtifact Artifact { get; set; }

        /// <summary>
        /// Gets the captions of the rule's triggering conditions.
        /// </summary>
        /// <value>The trigger captions.</value>
        [XmlIgnore]
        public IEnumerable<string> TriggerCaptions
        {
            get
            {
                // One caption per configured condition, taken from each condition's name.
                return _compositeEvent.Conditions.Select(
                    reference => reference.Name.Value
                );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disabled.
        /// </summary>
        public bool Disabled
        {
            get
            {
                return _disabled;
            }

            set
            {
                _disabled = value;
                // Only the evaluation result is dropped; LastEvaluated is kept. Nothing changes
                // when the rule is enabled, when there is no artifact, or when the result is
                // already empty.
                if (_disabled && Artifact != null && Artifact.EvaluationResult.HasValue)
                {
                    Artifact = new ActionArtifact(null, Artifact.LastEvaluated);
                }
            }
        }

        public List<ResourceReference<Resource>> Attachments { get; } = new List<ResourceReference<Resource>>();

        /// <summary>
        /// The file format used for attachments.
        /// </summary>
        /// <value>The attachment format.</value>
        public FileFormat AttachmentFormat { get; set; }

        public bool NotifyOwnerOfDistributionInfo { get; set; }

        /// <summary>
        /// The user who will be listed as the sender of all emails for this rule.
        /// </summary>
        public User From { get; set; }

        [XmlIgnore]
        public string FromAddress
        {
            get
            {
                // Null when no sender is set.
                return From != null ? From.ActiveEmail : null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this directs publications to the members of the publication rule's recipient slicer.
        /// </summary>
        public bool IsMemberPublication
        {
            // A member publication needs a slicer with at least one set.
            get { return RecipientsSlicer != null && RecipientsSlicer.Sets.Any(); }
        }

        /// <summary>
        /// Checks if the publication can be directly (email) or indirectly [Portal] delivered to the owner/creator of the publication
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is email member publication; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool IsEmailMemberPublication
        {
            get
            {
                if (!IsMemberPublication)
                {
                    return false;
                }

                // Stops at the first member that is an email or maps to a security principal. No
                // members gives false. Reading RecipientMembers may run the cube query.
                foreach (var member in RecipientMembers)
                {
                    if (member.IsEmail())
                    {
                        return true;
                    }
                    if (member.GetSecurityPrincipal() != null)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Computed once and cached until ForceRecipientMemberRegeneration clears it. An empty list
        /// returned after a missing connection or an OlapException is cached the same way, so later
        /// reads do not query again.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyCollection<IPelvazoMember> RecipientMembers => _members
            ?? (_members = IsMemberPublication
                ? GenerateRecipientMembersSafe()
                : new List<IPelvazoMember>());

        public ConnectionKey RecipientSlicingConnectionKey { get; set; }

        /// <summary>
        /// Gets or sets the connection used to slice the rule's recipients.
        /// </summary>
        /// <value>The recipient slicing connection.</value>
        [XmlIgnore]
        public ICubeConnectionInfo RecipientSlicingConnection
        {
            get
            {
                using (new SystemUserContext())
                {
                    // Looked up under the system user so the current user's access does not hide
                    // the connection. Null when the key matches none of the connections used by
                    // attachments, conditions or the message.
                    return RecipientSlicingConnectionKey == null ? null : Connections.FirstOrDefault(
                        connection => RecipientSlicingConnectionKey.Equals(connection.Key()));
                }
            }

            set
            {
                RecipientSlicingConnectionKey = value == null ? null : value.Key();
            }
        }

        public IEnumerable<ICubeConnectionInfo> Connections
        {
            get
            {
                // Recomputed on every read from attachments, conditions and the message. The
                // recipient slicing connection is found only among these.
                return Attachments.Cast<IResourceReference>().Concat(BooleanCondition.Conditions)
                    .Append(Message)
                    .Select(rr => rr.ResourceForWrite)
                    .GetAllConnections();
            }
        }

        public IEnumerable<IServerConnectionInfo> AllDataSources
        {
            get
            {
                // ToList runs inside the system context; a deferred query would be enumerated
                // after the context had been disposed.
                using (new SystemUserContext())
                {
                    return Connections
                        .Select(c => (c as IDatabaseConnectionInfo)?.ServerConnectionInfo)
                        .NotNull()
                        .Distinct()
                        .ToList();
                }
            }
        }

        /// <summary>
        /// Only connections the current user can access, unlike Connections.
        /// </summary>
        public IEnumerable<ICubeConnectionInfo> AccessibleConnections => Connections.Accessible();

        /// <summary>
        /// Gets the catalog used in slicing the rule's target members (if applicable)
        /// </summary>
        /// <value>The recipient slicing connection catalog.</value>
        public string SlicingCatalog => (RecipientSlicingConnection as IDatabaseConnectionInfo)?.DatabaseName;

        /// <summary>
        /// <b>Only for Test mode generations</b> - Number of times you want to evaluate the recipient member's slicer
        /// </summary>
        public int NumberTestSlices { get; set; } = 10;

        /// <summary>
        /// Regenerates the publications members's slices.
        /// </summary>
        /// <remarks>
        /// 1. When the slice members are changed, the recipient slice will be out of date. This method forces the
        ///    recipients to be regenerated.
        /// 2. This will not generate recipients until we are ready to produce publications.
        /// </remarks>
        public void ForceRecipientMemberRegeneration()
        {
            // The next read of RecipientMembers queries the cube again.
            _members = null;
        }

        /// <summary>
        /// Tests the recipient members list.
        /// </summary>
        /// <remarks>
        /// If the query fails, it is diagnosed and executed again.
        /// </remarks>
        /// <returns></returns>
        public IReadOnlyCollection<IPelvazoMember> GenerateMembersList()
        {
            // Disposed at the end of the method. The query runs in the organization's context with
            // RunAsUser's access rather than the caller's.
            using var httpContext = new FakeOrgHttpContext(RunAsUser, Organization);

            RecipientSlicingConnection.EnsureCanQuery();

            ///
            /// Generate gets all dimensional members that the rule is publishing to
            /// From a dimensional perspective, the rule is just a query and Generate is just getting data back from that query.
            ///

            // Build the query from the recipient slicer and the rule's filters
            var query = new AnalysisQuery();
            query.Axes.Add(new Axis(AxisEnum.Columns));
            // Distinct keeps each slicer member to a single column, so a member cannot receive a
            // duplicate publication.
            query.ColumnsAxis.Sets.Sets.Add(SystemTemplate.Distinct(RecipientsSlicer));
            query.ExternalFilterProviders.Add(Filters);
            // Schema parts that no longer exist in the slicing cube are removed first, so a
            // renamed or deleted member does not fail the whole query.
            MdxQuery.SafeRemove(query.ColumnsAxis, QueryPartIsMissing);

            // Setup CellSet
            IPelvazoCellSet result = null;
            // The cube name is bracketed for MDX, e.g. cube Sales gives [Sales].
            var cubeDMXAlias = string.Format("[{0}]", RecipientSlicingConnection.CubeName);
            var mdxGen = new AnalysisDomGenerator(RecipientSlicingConnection.GetCubeDef(), query, RecipientSlicingConnection, ["KEY0"], false);
            var queryExecutor = StaticAdomdDataManagerFactory.CreateAdomdDataManager(RecipientSlicingConnection);

            // If the first MDX fails with OlapException, the query is refreshed and diagnosed,
            // rebuilt with a different generator and run once more. A second OlapException reaches
            // the caller; GenerateRecipientMembersSafe catches it.
            try
            {
                var mdx = mdxGen.GetMdx(cubeDMXAlias);

                result = queryExecutor.Execute(mdx, new CubeQueryDetails(this), nameof(GenerateMembersList));
            }
            catch (OlapException)
            {
                query.RefreshDimensionalityAndDiagnose(RecipientSlicingConnection);

                var mdx = query.GetMdxCommandText(cubeDMXAlias, RecipientSlicingConnection);

                result = queryExecutor.Execute(mdx, new CubeQueryDetails(this), nameof(GenerateMembersList));
            }

            // Only the first member of each column tuple is kept, one recipient member per tuple.
            return result.Axes[0].Tuples.Select(t => t.Members.First()).ToList();
        }

        /// <summary>
        /// Determines whether a schema query part does not exist in the slicing cube.
        /// </summary>
        private bool QueryPartIsMissing(IQueryPart queryPart)
        {
            // Only schema parts are checked; other query parts are never treated as missing.
            return queryPart is ISchemaPart && !QueryPart.SchemaQueryPartExistsInCube(queryPart, RecipientSlicingConnection.GetCubeDef());
        }

        [XmlIgnore]
        public IEnumerable<IPelvazoMember> SlicingMembers
        {
            get
            {
                // The result is empty when filter conditions are off or there is no recipient
                // slicer. Otherwise it bypasses the cache and the Safe wrapper, so every read runs
                // the cube query again and its exceptions reach the caller.
                if (!FilterConditions || !IsMemberPublication)
                {
                    return [];
                }

                return GenerateRecipientMembers();
            }
        }

        public SerializableDictionary<string, ActionArtifact> MemberArtifacts
        {
            get
            {
                return _memberArtifacts;
            }

            // Same rule: deserialization only. NotifyEvaluationResults fills this dictionary in
            // place.
            [ForXmlSerializationOnly]
            set
            {
                _memberArtifacts = value;
            }
        }

        public ICondition Condition
        {
            get
            {
                return _compositeEvent;
            }
        }

        [XmlIgnore]
        public IEnumerable<IConditionalEvent> StateConditionalEvents
        {
            get
            {
                using (new SystemUserContext())
                {
                    // Materialized here for the same reason: the filter must run before the system
                    // context ends.
                    return BooleanCondition.Conditions.Select(r => r.ResourceForWrite)
                        .OfType<IConditionalEvent>()
                        .Where(c => !c.IsTransitional)
                        .ToList();
                }
            }
        }

        public CompositeEvent BooleanCondition
        {
            get
            {
                return _compositeEvent;
            }

            // Deserialization only. Condition and BooleanCondition share this one instance.
            [ForXmlSerializationOnly]
            set
            {
                _compositeEvent = value;
            }
        }

        /// <summary>
        /// Flag indicating that conditions appear to have failed
        /// </summary>
        public bool ConditionFailed { get; set; }

        /// <summary>
        /// Notifies rule that its conditions failed.
        /// </summary>
        /// <param name="exc">An exception describing the cause of the failed condition.</param>
        /// <param name="resourceRepository"></param>
        public void NotifyConditionFailed(Exception exc, ISystemResourceRepository resourceRepository)
        {
            // The rule is saved before the publisher is told. If that save throws, the exception
            // is swallowed and the publisher is never notified.
            try
            {
                resourceRepository.SystemSave(this, ResourceRevision.Amend);
            }
            catch (Exception)
            {
                return;
            }

            Publisher.NotifyConditionFailed(this, exc);
        }

        /// <summary>
        /// Explicit implementation exposing the rule's own Organization through IAction.
        /// </summary>
        Organization IAction.Organization => Organization;

        /// <summary>
        /// Gets the context user.
        /// </summary>
        /// <value>The context user.</value>
        public User ContextUser
        {
            get { return RunAsUser; }
        }

        /// <summary>
        /// Gets the user that will be used to run this publication.
        /// </summary>
        public User RunAsUser
        {
            get
            {
                // Cached on first read. When SolutionName is empty the creator runs the rule,
                // otherwise the last modifier. A null result is not cached, so it is looked up
                // again on the next read.
                return _runAsUser ??= Properties.SolutionName.IsNullOrEmpty()
                    ? CreatedBy
                    : Properties.ModifiedBy;
            }
            set
            {
                _runAsUser = value;
            }
        }

        /// <summary>
        /// Notifies rule of evaluation results, establishing the artifact for the rule.
        /// </summary>
        /// <param name="conditionResult">Result of condition evaluation.</param>
        /// <param name="clock"></param>
        /// <param name="resourceRepository"></param>
        /// <exception cref="System.ArgumentNullException">conditionResult</exception>
        public void NotifyEvaluationResults(IConditionResult conditionResult, IClock clock, ISystemResourceRepository resourceRepository)
        {
            if (conditionResult == null)
            {
                throw new ArgumentNullException(nameof(conditionResult));
            }

            // store the new artifact and clear any member artifacts
            Artifact = conditionResult.NewArtifact;
            MemberArtifacts.Clear();

            // If the conditions failed, then do not attempt to publish
            var results = (CompositeEventEvaluationResult)conditionResult;

            // Publishing happens only after the new artifact has been saved. If the save fails
            // (for example because the rule was saved again after the event engine loaded it),
            // nothing is published. Otherwise it needs the composite condition met and at least
            // one condition listed as met.
            if (!AttemptSystemSaveSafe(resourceRepository) || !results.IsConditionMet || !results.ConditionsMet.Any())
            {
                return;
            }

            // Condition ids are logged as plain values, not destructured objects.
            Log.ForContext(
                "ConditionsMet",
                results.ConditionsMet.Select(r => r.Id),
                destructureObjects: false)
                .ForContext("ResourceId", Id)
                .Information("Publishing publication rule {ResourceName}", Name.Value);

            Publish(results.ConditionsMet);
        }

        private void Publish(IEnumerable<ResourceReference<Resource>> resourceConditionsMet)
        {
            // A rule-level trigger sends one group containing all of the destination's recipients,
            // tagged with the conditions that fired.
            var group = Destination.AllRecipientsGroup(this);
            var triggeredBy = new EventPublicationTrigger
            {
                TriggeringEvents = resourceConditionsMet.ToList(),
            };
            var infoGroup = new TriggeredRecipientGroup(group, triggeredBy);
            Publisher.Publish(this, Organization, infoGroup.ToEnumerable());
        }

        /// <summary>
        /// Notifies rule of member evaluation results, establishing the artifact for each member
        /// </summary>
        /// <param name="memberArtifacts">Result of member artifacts being evaluated </param>
        /// <param name="triggerDetails"></param>
        /// <param name="resourceRepository"></param>
        /// <exception cref="ArgumentNullException">memberArtifacts</exception>
        public void NotifyEvaluationResults(
            SerializableDictionary<string, ActionArtifact> memberArtifacts,
            FilteringActionTriggerDetails triggerDetails,
            ISystemResourceRepository resourceRepository)
        {
            if (memberArtifacts == null)
            {
                throw new ArgumentNullException(nameof(memberArtifacts));
            }

            if (triggerDetails == null)
            {
                throw new ArgumentNullException(nameof(triggerDetails));
            }

            // clear the rule artifact and replace the member artifacts
            Artifact = null;
            MemberArtifacts.Clear();

            foreach (var key in memberArtifacts.Keys)
            {
                MemberArtifacts[key] = memberArtifacts[key];
            }

            // The save must succeed and at least one member's conditions must be met. The
            // artifacts stay saved even when nothing is published.
            if (!AttemptSystemSaveSafe(resourceRepository) || !triggerDetails.MemberConditionsMet.Any())
            {
                return;
            }

            Publish(triggerDetails);
        }

        private void Publish(FilteringActionTriggerDetails triggerDetails)
        {
            // Each member whose conditions were met becomes its own recipient group.
            var groups = triggerDetails.MemberConditionsMet
                                .Select(condition => TriggeredRecipientGroup(condition.Key, condition.Value))
                                .ToList();

            Publisher.Publish(this, Organization, groups);
        }

        private TriggeredRecipientGroup TriggeredRecipientGroup(PelvazoMember member, IEnumerable<ResourceReference<Resource>> triggeringConditions)
        {
            // Slack destinations need Slack-specific slice recipients. Each group holds exactly
            // one member, scoped to the slicing catalog.
            return Destination is SlackPublicationDestination
                ? new SlackSliceRecipients(member.ToEnumerable(), SlicingCatalog).ToEventTriggeredRecipientGroup(triggeringConditions)
                : new SliceRecipients(member.ToEnumerable(), SlicingCatalog).ToEventTriggeredRecipientGroup(triggeringConditions);
        }

        /// <summary>
        /// Attempts to system save the resource, catching any Validation exceptions that occur
        /// </summary>
        /// <returns><c>true</c> if the save succeeded; otherwise <c>false</c></returns>
        private bool AttemptSystemSaveSafe(ISystemResourceRepository resourceRepository)
        {
            try
            {
                //Using the system save in order to update properties
                resourceRepository.SystemSave(this, ResourceRevision.Amend);
                return true;
            }
            catch (Exception e)
            {
                Log.Warning(e, "Error saving publication rule {ResourceId}, possibly because it has been saved since the event engine extracted it", Id);
                // False tells the caller not to publish.
                return false;
            }
        }

        private IReadOnlyCollection<IPelvazoMember> GenerateRecipientMembersSafe()
        {
            // A missing slicing connection is logged and gives no recipients instead of an
            // exception. GenerateRecipientMembers throws in the same case.
            if (RecipientSlicingConnection == null)
            {
                Log.Information("The slicing connection for the publication {ResourceId} could not be found. It may have been deleted.", Id);

                return new List<IPelvazoMember>();
            }

            try
            {
                return GenerateRecipientMembers();
            }
            catch (OlapException e)
            {
                Log.Warning(e, "Failed to generate recipient slices query for publication {ResourceId}.", Id);

                return new List<IPelvazoMember>();
            }
        }

        private IReadOnlyCollection<IPelvazoMember> GenerateRecipientMembers()
        {
            if (RecipientSlicingConnection == null)
            {
                throw new PublicationSlicingConnectionNotFoundException();
            }

            var membersList = GenerateMembersList();
            // The list is capped at PublicationMaxSlicerMembers. For example, with the setting at
            // 500 and 620 members, the first 500 in query order are kept and 120 receive nothing.
            // A setting of 0 yields an empty list.
            if (membersList.Count > ApplicationSettings.Current.PublicationMaxSlicerMembers)
            {
                Log.Information("The publication '{ResourceId}' had more slice recipients than specified by the application setting, so some recipients may not receive the publication.", Id);
            }

            return membersList.Take(ApplicationSettings.Current.PublicationMaxSlicerMembers).ToList();
        }
        #endregion

        #region Implementation of Resource

        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            // Sender and run-as user both start as the current user. The attachment format becomes
            // the first permitted one: Pdf if documents are allowed, else Excel, else the enum
            // default when neither is allowed.
            From = RunAsUser = User.CurrentUser;
            AttachmentFormat = PermittedFileFormats().FirstOrDefault();
            NotifyOwnerOfDistributionInfo = true;
        }

        /// <summary>
        /// Validates the resource. This method is called when a save is attempted and must
        /// return true or an exception thrown for the save to proceed.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            using (new SystemUserContext())
            {
                // State conditions (Is Above/Is Below) need a scheduled event to be evaluated. The
                // check runs as the system user so every condition is visible.
                if (BooleanCondition.HasStateConditionsButNoTimeConditions)
                {
                    throw new InvalidResourceStateException(
                        "Cannot have State (Is Above/Is Below) Conditional Events without Scheduled Event(s)",
                        PublicationRuleResourceText.Message_StateConditionalEventsWithoutScheduled
                        );
                }
            }
        }

        /// <summary>
        /// Gets the resource id's of all Resources that this resource's Publishing depends on.
        /// </summary>
        /// <returns></returns>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            var query = base.GetRequiredResourceReferences()
                .Concat(Attachments)
                .Concat(BooleanCondition.Conditions)
                .Append(Message)
                .Concat(Filters.GetResourceReferences());

            // Slicer references count as dependencies only when the rule slices recipients.
            return query
                .Concat(IsMemberPublication
                    ? QueryPartTraversal.GetResourceReferences(new IQueryPart[] { RecipientsSlicer })
                    : Array.Empty<IResourceReference>())
                .ToArray();
        }
        #endregion Implementation of Resource

        #region IDiagnosable Members
        public void RunDiagnostics(ICubeConnectionInfo connection)
        {
            if (FilterConditions)
            {
                Filters.RunDiagnostics(connection);
            }
        }

        /// <summary>
        /// Gets the filters in this collection for a particular catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>IEnumerable&lt;IFilter&gt;.</returns>
        public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
        {
            // Filters are ignored entirely when filter conditions are off, the same as in
            // RunDiagnostics.
            if (!FilterConditions)
            {
                return Array.Empty<IFilter>();
            }

            var visibilityGroup = new FilterProviderVisibilityGroup(Id, Filters.ToEnumerable());
            return visibilityGroup.FilterComponentsForCatalog(catalog);
        }

        #endregion IDiagnosable Members

        #region IQueryPartContainer
        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts
        {
            get
            {
                var query = Filters.ConnectionKeyedTopLevelQueryParts();
                if (RecipientSlicingConnectionKey != null)
                {
                    // The slicer is tied to a connection only when a slicing key is set. Without a
                    // key it takes no part in schema remapping or reference updates.
                    query = query.Append(new ConnectionQueryPart(RecipientSlicingConnectionKey, RecipientsSlicer));
                }
                return query;
            }
        }
        #endregion

        #region ISchemaObjectContainer
        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
        {
            return CoreRemappableSchemaObjectGenerator.GetSchemaObjects(ConnectionKeyedTopLevelQueryParts, connectionKey, schemaObjectFactory);
        }
        #endregion

        #region IPopulatingDimensionalityCalculatable
        public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
        {
            Filters.PopulateDimensionality(cubeConnectionInfo);
            // The slicer is evaluated only against its own slicing connection; filters are
            // evaluated against every connection.
            if (cubeConnectionInfo.EqualsConnection(RecipientSlicingConnection))
            {
                DimensionalityCalculator.CalculateDimensionality(RecipientsSlicer, cubeConnectionInfo);
            }
        }
        #endregion IPopulatingDimensionalityCalculatable

        #region IReferencesContainer Members

        public IEnumerable<IRemappableReference> RemappableReferences
        {
            get { return QueryPartReferenceGenerator.GetQueryPartReferences(ConnectionKeyedTopLevelQueryParts); }
        }
        #endregion

        #region IDiagnosable members

        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            var missingAttachmentDiagnoses = MissingResourceDiagnosis
                .Diagnose(Attachments, MissingResourceRelationship.PublicationRuleAttachment);

            // Read access is enough here; a missing message is reported as a diagnosis.
            var missingMessageDiagnoses = Message.ResourceForRead.DiagnoseForValidation(
                MissingResourceRelationship.PublicationRuleMessageContent);

            return missingAttachmentDiagnoses
              .Concat(missingMessageDiagnoses)
              .Concat(QueryDiagnosableHelper.DiagnoseConnections(AccessibleConnections, ConnectionKeyedTopLevelQueryParts));
        }

        #endregion IDiagnosable members

        #region IHasCubeConnections Members

        public void CleanUpFilters()
        {
            Filters.CleanFilters(Connections);
        }

        public IEnumerable<ConnectionKey> ConnectionKeys => Filters.FilterSets.Keys.Concat(RecipientSlicingConnectionKey.ToEnumerable());

        public void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey)
        {
            DataSourceMapper.UpdateConnectionDictionary(Filters.FilterSets, oldKey, newKey);

            // The slicing key changes only when it matches the key being replaced.
            if (RecipientSlicingConnectionKey != null && RecipientSlicingConnectionKey.Equals(oldKey))
            {
                RecipientSlicingConnectionKey = newKey;
            }
        }

        #endregion

        #region IUsesConnectionKeys Members

        public void OnExport()
        {
            // Key captions are refreshed before export so the exported keys carry current names.
            this.UpdateConnectionKeyCaptions();
        }

        #endregion

        #region Format

        /// <summary>
        /// Gets the file formats the organization is permitted to use for attachments
        /// </summary>
        /// <returns>IEnumerable&lt;FileFormat&gt;.</returns>
        public IEnumerable<FileFormat> PermittedFileFormats()
        {
            // Order matters because ApplyDefaults takes the first entry. Permissions are checked
            // lazily, against the user current at enumeration time.
            if (SecurityService.CanPerform(Organization, OrganizationPermissionAction.AllowRenderingDocuments, User.CurrentUser))
            {
                yield return FileFormat.Pdf;
                if (ResourceSwitch.SlackPublicationRule.Enabled) yield return FileFormat.ChartImage;
            }

            if (SecurityService.CanPerform(Organization, OrganizationPermissionAction.AllowRenderingSpreadsheets, User.CurrentUser))
            {
                yield return FileFormat.Excel;
                yield return FileFormat.Csv;
            }
        }
        #endregion Format
    }

}
