using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Autofac.AttributeExtensions;
using NodaTime;
using NodaTime.Extensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources.Events;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Resources;

/// <summary>
/// A resource that contains a Modeller model (it can also be used as a DataSource for Modeller to define a local cube).
/// </summary>
[ResourceTypeInfo( typeof( ModelResourceTypeInfo ) )]
public class ModelResource : ModellerResource<IModelState>, IModelResource, IModelResourceBase, IAction, IRequiresAModelServer, ICanProvideACubeConnection
{
	private string? _lastSynchronizedDomainName;
	private string? _lastSynchronizedDomainDescription;

	private const string LastModelServerOptionName = "lastModelServer";

	/// <summary>
	/// Records the name and description as loaded, so the next persist can tell which side was
	/// edited: the domain model's copy or the resource's own.
	/// </summary>
	protected override void OnDeserializeJson() {
		// Track the current value of the name so we can tell if it changes later
		_lastSynchronizedDomainName = Data.Name.Display?.DefaultCultureValue;
		_lastSynchronizedDomainDescription = Data.Description?.DefaultCultureValue;
	}

	protected override IJsonDataSerializer<IModelState> JsonDataSerializer => ModelJsonDataSerializer.Instance;

	/// <summary>
	/// The resource and its IModelState each carry a name and description. A change in the domain
	/// model's copy since the last sync wins; otherwise the resource's values are pushed into the
	/// domain model. If both sides were edited, the domain model's edit wins.
	/// </summary>
	private void SynchronizeNameAndDescription() {
		// This is hacky but necessary because IModelState is its own entity with its own name property. This syncs the two which need to be the same in the website.

		// If the display name has changed then update the name
		if( _lastSynchronizedDomainName != Data.Name.Display?.DefaultCultureValue ) {
			Name = Data.Name.Display;
		} else {
			// Otherwise the name has changed, so update the Domain Model
			Data.Name = Data.Name.CloneAndSet( Name );
		}
		// Taken after either branch so the next comparison starts from the value both sides now
		// share.
		_lastSynchronizedDomainName = Data.Name.Display?.DefaultCultureValue;

		// Do the same for the description
		if( _lastSynchronizedDomainDescription != Data.Description?.DefaultCultureValue ) {
			Description = Data.Description;
		} else {
			// Cloned so the domain model and the resource don't end up sharing one description
			// instance.
			Data.Description = Description?.Clone();
		}
		// Recorded after the copy for the same reason as the name, so an unchanged description is
		// not taken as a domain-side edit.
		_lastSynchronizedDomainDescription = Data.Description?.DefaultCultureValue;
	}

	/// <summary>
	/// Updated the users profile to reflect what model server they've just altered through Modeller. This means the next time they open a model in modeller, its likely to have the same model server.
	/// </summary>
	/// <param name="resourceModelServerId">Model Server Resource Id.</param>
	private void UpdateProfileWithDefaultModelServer( Guid resourceModelServerId ) {
		// Saving the preferred server is best effort: only exceptions flagged by AlwaysThrow
		// escape, and anything else is logged as a warning so the persist itself still goes
		// through.
		try {
			var profileOptions = Profile.CurrentOptions;

			// With no profile in scope there is nowhere to store the preference, so the step is
			// skipped.
			if( profileOptions == ProfileOptions.Null ) {
				return;
			}

			profileOptions.SetCustom( LastModelServerOptionName, resourceModelServerId );
			profileOptions.Save( ProfileService.Static );
		} catch( Exception exc ) {
			if( exc.AlwaysThrow() ) {
				throw;
			}

			Log.Warning( exc, "An error occurred in {TypeName}", this.GetType().Name );
		}
	}

	protected override object CreateNewExtendedResourceProperties() => new ModelResourceProperties();

	/// <summary>
	/// The model server reference is required only when one is assigned; without one, just the base
	/// references are reported.
	/// </summary>
	public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences() {
		if( !HasModelServer ) {
			return base.GetRequiredResourceReferences();
		}

		return base.GetRequiredResourceReferences().Append( ModelServerResourceReference ).ToArray();
	}

	/// <summary>
	/// Referenced calculations are optional, so a missing calculation doesn't block the model.
	/// </summary>
	public override IReadOnlyList<IResourceReference> GetOptionalResourceReferences() => base.GetOptionalResourceReferences()
		.Concat( ReferencedCalculations ).ToArray();

	public override IEnumerable<IResourcePointer> GetResourcePointers() => base.GetResourcePointers()
		.Concat( PrimaryDataSource.Maybe() );

	public override bool IncludeIfSupporting => false;

	/// <summary>
	/// The organization id of the modeller resource.
	/// </summary>
	public Guid OrganizationId => Organization.Id;

	/// <summary>
	/// The model server id, which can be null.
	/// </summary>
	/// <value>The model server id.</value>
	[XmlIgnore]
	public Guid? ModelServerId {
		get => ModelServerResourceReference?.Id;
		// Setting null clears the reference. A new reference holds only the id, with no name.
		set => ModelServerResourceReference =
			value.HasValue ? new ResourceReference<ModellerResource<IModelServer>>( value.Value, null ) : null;
	}

	[XmlIgnore]
	[MemberNotNullWhen( true, nameof( ModelServerResourceReference ), nameof( ModelServerId ) )]
	public bool HasModelServer => ModelServerResourceReference != null;

	/// <summary>
	///  Apply any defaults for the resource. This is typically used for new resources.
	/// </summary>
	/// <param name="userProfile">User profile to impersonate.</param>
	/// <param name="args">Arguments can be anything which allows defaults to be flexible.</param>
	public override void ApplyDefaults( IOrganizationScopedProfile userProfile, object? args ) {
		// The base defaults run first, then the server is chosen, then Data is rebuilt from the
		// current Name, and only after that is Name reset to the default text. Moving the Name
		// assignment earlier would feed the default text into the model name.
		base.ApplyDefaults( userProfile, args );
		ModelServerId = GetDefaultModelServerId();

		var defaultSourceName =
			new ModelName( Name, new DatabaseName( ModelText.ModelResource_DefaultName ) );

		var defaultSourceDimensionsVersion = DefaultSourceDimensionsVersion;
		Data = new ModelState( defaultSourceName, defaultSourceDimensionsVersion );

		Name = new LocalizableString( ModelText.ModelResource_DefaultName );
		Modules = new List<ModelModuleInfo>();
	}

	/// <summary>
	/// Prefers the server the user last saved a model with, if it is still visible to them;
	/// otherwise takes the newest visible server. Returns null when none are visible.
	/// </summary>
	private static Guid? GetDefaultModelServerId() {
		var allVisibleModelServers = new ObmeDor.UI.Helper.ModelServersProvider( CurrentUserResourceService.Static )
			.FindAllVisibleModelServerProperties( Organization.Current.TypedId );

		return GetUsersLastSelectedModelServerId( allVisibleModelServers ) ??
		       GetMostRecentlyCreatedModelServerId( allVisibleModelServers );
	}

	private static Guid? GetUsersLastSelectedModelServerId( IEnumerable<ResourceProperties> allVisibleModelServers ) {
		var usersLastModelServer = Profile.CurrentOptions.GetCustomOrDefault<Guid>( LastModelServerOptionName );

		// Guid.Empty means no preference is stored. A stored id that is no longer visible also
		// yields null, which lets the caller fall back.
		if( usersLastModelServer != Guid.Empty ) {
			return allVisibleModelServers.FirstOrDefault( r => r.Id == usersLastModelServer ).SafeNullable( s => s.Id );
		}

		return null;
	}

	/// <summary>
	/// Created times are converted to UTC first so times stored in different kinds order correctly.
	/// </summary>
	private static Guid? GetMostRecentlyCreatedModelServerId(
		IEnumerable<ResourceProperties> allVisibleModelServers ) =>
		allVisibleModelServers.OrderByDescending( m => m.Created.ToUniversalTime() ).FirstOrDefault()
			.SafeNullable( s => s.Id );

	private IEnumerable<ProcessConfiguration> ScheduledProcesses => Data.ProcessConfigurations.Where( s => s.UseSchedule );

	/// <summary>
	/// Only configurations marked UseSchedule count toward Disabled and TriggerCaptions. The
	/// condition receives every configuration, together with the last modified time.
	/// </summary>
	public ICondition Condition => new ModelProcessCondition( this, Data.ProcessConfigurations.ToList(), Modified.ToInstant() );

	public ActionArtifact? Artifact => LoadExistingProcessArtifactResource()?.Artifact;

	public DisableScheduledModelProcessOverride? DisableScheduledProcessingOverride { get; set; }

	/// <summary>
	/// If the specified model process requested at run-time is scheduled then this should return the name of the schedule's configuration.
	/// </summary>
	public IEnumerable<string> TriggerCaptions => ScheduledProcesses.Select( s => s.Name );

	public bool ConditionFailed { get; set; }

	/// <summary>
	/// Indicates the action is disabled. This is true when the scheduled configuration is not enabled.
	/// </summary>
	public bool Disabled => !ScheduledProcesses.Any();

	public void NotifyEvaluationResults(
		IConditionResult conditionResult,
		IClock clock,
		ISystemResourceRepository resourceRepository ) {
		using( new SystemUserContext() ) {
			// Nothing is done unless the result is a ModelProcessConditionResult with at least one
			// setting to run.
			if( conditionResult is not ModelProcessConditionResult { Settings.Count: > 0 } result ) {
				return;
			}

			// While an override is in force, each due run is logged and skipped. Once DisableUntil
			// has passed, the override no longer blocks runs, even though it stays set.
			if( DisableScheduledProcessingOverride is not null && clock.GetCurrentInstant() < DisableScheduledProcessingOverride.DisableUntil ) {
				foreach( var processingConfiguration in result.Settings ) {
					Log.ForContext("ProcessConfigurationId", processingConfiguration.Id)
						.ForContext("ResourceId", Id)
						.Information(
							"Ignoring scheduled model process ({ProcessConfigurationName}) for {ResourceName} until {IgnoredUntil} - {Reason}",
							processingConfiguration.Name, Name.DefaultCultureValue,
							DisableScheduledProcessingOverride.DisableUntil.ToDateTimeUtc(),
							DisableScheduledProcessingOverride.Reason );
				}
				
				return;
			}
			
			// The artifact is saved before anything is enqueued, so later checks compare against
			// the newest query results.
			UpdateProcessArtifact( conditionResult, resourceRepository );

			var resourceService = InsecureResourceService.Static;

			var licensedForCubeJudge = new LicensedForCubeJudge(LicensedFeaturesProvider.Instance);
			var warehouseOnlyModelResourceJudge =
				new WarehouseOnlyModelResourceJudge(new ModelServerResourceResolver(),
													new HasCubeServerJudge(licensedForCubeJudge), licensedForCubeJudge);
			var findPublishedModelResource = new FindPublishedModelResource( resourceService );
			var maxProcessingSourceThreads = StaticSettingFactory.GetSystemSetting<MaxModelProcessingSourceThreads>();
			var maxProcessingWarehouseThreads = StaticSettingFactory.GetSystemSetting<MaxModelProcessingWarehouseThreads>();
			var modelProcessEnqueuer = new ModelProcessEnqueuer( WorkBus.Instance,
			                                                     MessengerFactory.Instance,
			                                                     new ProcessOptionsSummaryFormatter(
				                                                     IsInCloudStaticSetting.Instance
			                                                     ),
			                                                     new ProcessOptionsFactory(
					InsecureResourceService.Static,
					warehouseOnlyModelResourceJudge,
					findPublishedModelResource,

					maxProcessingSourceThreads,
					maxProcessingWarehouseThreads
					) );

			// One work item is enqueued per due configuration. Each item runs as the system user,
			// and the model name is passed as the reason.
			foreach( var processingConfiguration in result.Settings ) {
				Log.ForContext("ProcessConfigurationId", processingConfiguration.Id)
					.ForContext("ResourceId", Id)
					.Information("Enqueuing scheduled model process ({ProcessConfigurationName}) for {ResourceName}",
							processingConfiguration.Name, Name.DefaultCultureValue );

				var workItem = CreateModelProcessWorkItem( Id, processingConfiguration, ContextUser, resourceService );

				// Parameter 2 here is the reason. We know for certain that this is
				// a scheduled process.
				modelProcessEnqueuer.Enqueue( workItem, Name.DefaultCultureValue );
			}
		}
	}


	/// <summary>
	/// Updates the related ModelProcessArtifactResource with the latest query results, so we can determine if the tabular model has changed in subsequent checks.
	/// </summary>
	private void UpdateProcessArtifact( IConditionResult conditionResult, ISystemResourceRepository resourceRepository ) {
		// Update the model process artifact
		var artifactResource = ( ModelProcessArtifactResource )( LoadExistingProcessArtifactResource() ?? CreateProcessArtifactResource( resourceRepository ) ).Clone();
		// The loaded or new artifact is cloned first, and only the clone is changed and saved.
		artifactResource.Artifact = conditionResult.NewArtifact;

		resourceRepository.SystemSave( artifactResource );
	}

	private ModelProcessWorkItem CreateModelProcessWorkItem(
		Guid modelId,
		ProcessConfiguration configuration,
		User runAsUser,
		IInsecureResourceService insecureResourceService ) {
		var filter = new TaggedPipelineFilter( new ResourceTagsProvider( new TagsInfoProvider( CurrentUserResourceService.Static, ResourceTypeInfoManager.Instance ) ) );

		var currentServerConfigFactory =
			new ScheduledProcessConfigurationFactory( filter, insecureResourceService );

		var factory = new ModelProcessWorkItemFactory();

		var currentConfiguration =
			currentServerConfigFactory.CreateScheduledProcessConfiguration( configuration.Options,
				this );

		var workItem = factory.CreateModelProcessWorkItem( modelId,
			currentConfiguration,
			runAsUser,
			TriggerInfo.Scheduled( ModelText.TriggerText_ScheduledProcess.FormatWith(
				configuration.Name ) ) );

		workItem.ProcessConfigurationId = configuration.Id;
		workItem.EmailOn = configuration.SendEmail;

		// Owners are copied into a new list, so later edits to the owner list don't reach items
		// already queued.
		workItem.EmailTo = ModelOwners.ToList();

		return workItem;
	}

	Resource IModelResource.Parent => Parent;


	public void NotifyConditionFailed(Exception exc, ISystemResourceRepository resourceRepository ) {
	}

	IModelState IModelResourceBase.Data => Data;

	public User ContextUser => InternalUsers.SystemUser;

	DateTime IModelResourceBase.Modified => Modified;

	ResourceProperties IModelResourceBase.Properties => Properties;

	Organization IAction.Organization => Organization;

	[SingleInstance( As = [ typeof( IResourcePersistHandler<ModelResource> ) ] )]
	public class ModelResourcePersistHandler : IResourcePersistHandler<ModelResource> {
		/// <summary>
		/// The name and description are synced before the extended properties are refreshed from
		/// Data, so the properties see the synced values.
		/// </summary>
		public void HandlePersist( ModelResource resource ) {
			resource.SynchronizeNameAndDescription();
			resource.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>().UpdateFromData( resource.Data );

			if( resource.ModelServerId.HasValue ) {
				resource.UpdateProfileWithDefaultModelServer( resource.ModelServerId.Value );
			}
		}
	}

	/// <summary>
	/// Searches as the current user and takes the first match, so with several artifacts only one
	/// is ever used.
	/// </summary>
	private ModelProcessArtifactResource? LoadExistingProcessArtifactResource() =>
		SecureResourceService.Static.SearchChildResourcesOfType<ModelProcessArtifactResource>( Id,
			User.CurrentUser, Array.Empty<ISearchFilter>() ).FirstOrDefault();

	private ModelProcessArtifactResource CreateProcessArtifactResource( ISystemResourceRepository resourceRepository ) {
		// Not thrilled with the next ~15 lines. It's a giant hack to deal with the fact that the session constructor fails if 
		// if the culture is not set. Since we're running in different thread pool threads, I'm not comfortable with relying
		// on the context of the current caller to be under the corrent context.

		var organization = GlobalScope.GlobalContainer.Resolve<IResourceOrganizationResolver>()
		                              .Organization( Properties ) ?? throw new OrganizationNotFoundException();
		var cultureProvider = GlobalScope.GlobalContainer.Resolve<ICultureProvider>();

		// The artifact is created under an explicit context with the system user, the organization
		// and a culture, because pool threads cannot be relied on to carry one.
		using( new ThreadWebContext( new SpecifiedUserProvider( ContextUser ), organization, cultureProvider )
			.Context() ) {
			var artifactResource = new ModelProcessArtifactResource {
				Parent = this
			};
			// A random suffix keeps artifact names distinct between models with the same name.
			artifactResource.Name.SetDefaultCultureValue( $"{Name.DefaultCultureValue}_{Guid.NewGuid():N}" );
			artifactResource.Artifact = new ActionArtifact( new ConfigurationLastProcessedTimes() );
			resourceRepository.SystemCreate( artifactResource );

			return artifactResource;
		}
	}

	/// <summary>
	/// Gets the current name of the model server, or an unknown name if the model server could not be found.
	/// </summary>
	[XmlIgnore]
	public LocalizableString CurrentModelServerName => ModelServerResourceReference?.Name ?? new LocalizableString( ObmeDor.UI.Localization.ModellerText.Unknown );

	/// <summary>
	/// Gets or sets the underlying ResourceReference for the ModelServer.
	/// </summary>
	public ResourceReference<ModellerResource<IModelServer>>? ModelServerResourceReference { get; set; }

	/// <summary>
	/// Replace the model server assoicated with this ModelResource
	/// </summary>
	/// <param name="newServerResourceId">New ModelServer associated with this ModelResource</param>
	public void RemapModelServer( Guid newServerResourceId ) {
		ModelServerId = newServerResourceId;
	}

	private readonly List<ModelModuleInfo> _modules = new List<ModelModuleInfo>();

	/// <summary>
	/// Included Module Information
	/// </summary>
	[XmlIgnore]
	public IReadOnlyList<ModelModuleInfo> Modules {
		get => _modules;
		// Init refills the shared list, so Modules and SerializableModules always show the same
		// contents.
		set => _modules.Init( value );
	}

	[XmlArray( "Modules" )]
	public List<ModelModuleInfo> SerializableModules {
		get => _modules;
		set => _modules.Init( value );
	}

	/// <summary>
	/// Adds an included module to the Modeller Resource
	/// </summary>
	/// <param name="moduleInfo">The module to import.</param>
	public void AddModule(ModelModuleInfo moduleInfo ) {
		// Adding a module also tags the resource with the module name once, compared without
		// regard to case. A duplicate module entry is still added to the list.
		_modules.Add( moduleInfo );

		if( !Properties.TagList.Contains( moduleInfo.Name, StringComparer.OrdinalIgnoreCase ) ) {
			Properties.TagList = Properties.TagList.Append( moduleInfo.Name );
		}
	}

	/// <summary>
	/// Removes an included module from the Modeller Resource
	/// </summary>
	/// <param name="moduleName">The name of the module to remove. This must be an exact match.</param>
	public void RemoveModule( string moduleName ) {
		// Both the removal and the tag clean-up ignore case, despite the doc's "exact match".
		_modules.RemoveAll( m => m.Name.EqualsIgnoreCase( moduleName ) );

		Properties.TagList = Properties.TagList
			.Except( moduleName.ToEnumerable(), StringComparer.OrdinalIgnoreCase );
	}

	private List<ResourceReference<PelvazoCalculatedMember>> _referencedCalculations = new List<ResourceReference<PelvazoCalculatedMember>>();

	/// <summary>
	/// Gets the referenced calculations.
	/// </summary>
	/// <value>The referenced calculations.</value>
	public List<ResourceReference<PelvazoCalculatedMember>> ReferencedCalculations {
		get => _referencedCalculations;
		[ForXmlSerializationOnly]
		set => _referencedCalculations = value;
	}

	public void AddReferencedCalculation( Guid calculationId ) {
		// Duplicate ids are ignored. A reference added by id carries no name; one added from a
		// calculation is weak.
		if( ReferencedCalculations.All( r => r.Id != calculationId ) ) {
			ReferencedCalculations.Add( new ResourceReference<PelvazoCalculatedMember>( calculationId, null ) );
		}
	}

	public void AddReferencedCalculation( PelvazoCalculatedMember calculation )	{
		if( ReferencedCalculations.All( r => r.Id != calculation.Id ) ) {
			ReferencedCalculations.Add( new ResourceReference<PelvazoCalculatedMember>( calculation, ResourceReferenceType.Weak ) );
		}
	}

	public void RemoveReferencedCalculation( Guid calculationId ) {
		ReferencedCalculations.RemoveAll( r => r.Id == calculationId );
	}

	public ICubeConnectionInfo GetCubeConnection() => new ModelResourceCubeConnectionInfo( this );

	/// <summary>
	/// Gets or sets the primary data source for the modelState.
	/// </summary>
	public ResourceReference<DataSourceResource>? PrimaryDataSource { get; set; }

	private readonly List<User> _modelOwners = new List<User>();

	/// <summary>
	/// List of users who own the model
	/// </summary>
	[XmlIgnore]
	public IReadOnlyList<User> ModelOwners => _modelOwners;

	[XmlArray( "ModelOwners" )]
	public List<User> SerializableModelOwners {
		get => _modelOwners;
		set => _modelOwners.Init( value );
	}

	/// <summary>
	/// Add a new user to the model owners list
	/// </summary>
	/// <param name="modelOwner">Model owner to add</param>
	public void AddModelOwner( User modelOwner ) {
		// No duplicate check is made, so the same user can be added twice and will then be emailed
		// twice.
		_modelOwners.Add( modelOwner );
	}

	/// <summary>
	/// Remove a user from the Model Owners
	/// </summary>
	/// <param name="name">Name of the model owner to remove</param>
	public void RemoveModelOwner( string name ) {
		// Matches on UserId and removes every owner with that id.
		_modelOwners.RemoveAll( o => o.UserId == name );
	}

	/// <summary>
	/// Clear the list of all Model Owners
	/// </summary>
	public void ClearModelOwners() {
		_modelOwners.Clear();
	}

	/// <summary>
	/// The default source dimensions version. This is 0 for the original version, 1 for the new version, and 2 for the "Enhanced" version.
	/// </summary>
	private static int DefaultSourceDimensionsVersion {
		// V2 takes precedence over V1 when both switches are on.
		get {
			// ReSharper disable once ConvertIfStatementToReturnStatement

			if( ModellerCoreSwitch.SourceDimensionsV2.Enabled ) {
				return 2;
			} else if( ModellerCoreSwitch.SourceDimensionsV1.Enabled ) {
				return 1;
			}

			return 0;
		}
	}
}
