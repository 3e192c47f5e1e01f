/*
 * Holds the state of a wizard that either creates a new model or adds a data source to an existing
 * model. ApplyDefaults reads optional string-keyed arguments and picks the mode from them. It then
 * creates a fresh model or loads the existing one for writing, optionally builds a data source
 * resource from a requested package, and sets the starting page. Clone copies the privately set
 * state and deep-clones the nested resources. Maybe-typed solution properties reach XML through
 * nullable shadow properties.
 */
using GalveDor.Core.ContentModels.V1;
namespace ObmeDor.UI.Resources
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using GarmeFen.Core.Cloning;
    using GarmeFen.Core;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Security;
    using GarmeFen.Licensing;
    using Pelvazo.DependencyInjection;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Source;
    using Controllers.Helper;
    using Localization;
    using Pelvazo.Collections;
    using Serilog;
    using Pelvazo.Attributes;
    using ModelServers;
    using System.Xml.Serialization;

    [ResourceTypeInfo(typeof(TypeInfo.ModelWizardResourceTypeInfo))]

    public class ModelWizardResource : Resource, IModelWizardResource
    {
        /// <summary>
        /// Null means the wizard builds a new model; a value targets the existing model with that
        /// id. IsExistingModel and the DatePipelineResource setter both read it.
        /// </summary>
        private System.Guid? _existingModelResourceId;
        private const string ExistingModelResourceIdKey = "ExistingModelResourceId";
        private const string DataSourcePackageId = "DataSourcePackageId";
        private const string ParentDataSourceIdKey = "ParentDataSourceId";
        private PipelineResource? _datePipelineResource;
        private Resource? _modelLocation;

        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object? args)
        {
            base.ApplyDefaults(userProfile, args);

            // Arguments are read only when they are a string-to-string dictionary; any other type
            // leaves the id fields untouched.
            if (args is System.Collections.Generic.IDictionary<string, string> defaultArgs)
            {
                // A missing key sets the field to null, so this line alone decides between new and
                // existing mode; Guid.Parse throws on a malformed id string.
                _existingModelResourceId = defaultArgs.TryGetValue(ExistingModelResourceIdKey, out string? existingModelResourceIdString)
                    ? Guid.Parse(existingModelResourceIdString)
                    : null;
                
                
                if (defaultArgs.TryGetValue(ParentDataSourceIdKey, out string? parentDataSourceIdString))
                {
                    ParentDataSourceId = new DomainObjectId(Guid.Parse(parentDataSourceIdString));
                }
                
                if (defaultArgs.TryGetValue(DataSourcePackageId, out string? dataSourcePackageId))
                {
                    RequestedDatasourcePackageId = dataSourcePackageId;
                }
            }

            // Runs after argument parsing because IsExistingModel depends on the field set above.
            Name = new LocalizableString(IsExistingModel ? ModelWizardText.DataSourceWizardResourceName : ModelWizardText.ModelWizardResourceName);

            if (!IsExistingModel)
            {
                InitializeModel(userProfile);
            }
            else
            {
                // The non-null assertion holds because this branch runs only when IsExistingModel
                // is true; the model is fetched with write access for the current user.
                this.ModelResource = (ModelResource)SecureResourceService.Static.GetResourceForWrite(_existingModelResourceId!.Value, (SecurityPrincipal)User.CurrentUser);
            }

            if (RequestedDatasourcePackageId is not null)
            {
                // Waits synchronously on the builder, so ApplyDefaults returns only once the data
                // source resource exists.
                this.DataSourceResource = GlobalScope.GlobalContainer.Resolve<IDataSourceResourceBuilder>().CreateDataSourceResource(new DataSourcePackageId(RequestedDatasourcePackageId), CancellationToken.None).Result;
            }

            ModelCreated = IsExistingModel;
            DeployAnalytics = true;
            // When a package was requested, the source is already known and the wizard starts at
            // table selection; otherwise it starts at source selection.
            this.CurrentPage = RequestedDatasourcePackageId is null ? ModelWizardPage.SourceSelection : ModelWizardPage.TableSelection;
        }

        [CanBeNull]
        public DomainObjectId? ParentDataSourceId { get; private set; }

        [CanBeNull]
        public string? RequestedDatasourcePackageId { get; private set; }

        /// <summary>
        /// The solution folder the wizard was opened in (solution folders hold wizards as hidden
        /// children), or null when its parent is no solution folder; the merge wiring reads it.
        /// </summary>
        public Guid? SolutionFolderId => (Parent as SolutionFolderResource)?.Id;

        /// <summary>
        /// Example: if the new model has no model server reference, cube is null and
        /// ForceWarehouseOnly is false; it becomes true only when a cube exists and the judge finds
        /// no cube server for it.
        /// </summary>
        private void InitializeModel(IOrganizationScopedProfile userProfile)
        {
            this.ModelResource = (ModelResource) Resource.CreateDefault(typeof(ModelResource), userProfile);

            // Support users are not made owners of models they create.
            if (!User.CurrentUser.IsSupport)
            {
                //for non-support users, we wan to add them as owner of the new model
                this.ModelResource.AddModelOwner(User.CurrentUser);
            }

            //Make the model the root of a new tag cleaning sequence
            this.ModelResource.Properties.IsTagRoot = true;
            
            var hasCubeServerJudge = new HasCubeServerJudge(new LicensedForCubeJudge(LicensedFeaturesProvider.Instance));
            var cube = this.ModelResource.ModelServerResourceReference?.ResourceForRead?.Data.Cube;
            this.ModelResource.Data.ForceWarehouseOnly = new ForceWarehouseOnly(cube is not null && !hasCubeServerJudge.HasCubeServer(cube));
        }
        
        /// <summary>
        /// Lets the compiler treat _existingModelResourceId as non-null wherever this returns true,
        /// as in the else branch of ApplyDefaults.
        /// </summary>
        [MemberNotNullWhen(true, nameof(_existingModelResourceId))]
        public bool IsExistingModel => _existingModelResourceId.HasValue;
        public ModelResource ModelResource { get; private set; }

        [NoFastClone]
        public DataSourceResource? DataSourceResource { get; set; }

        [NoFastClone]
        public PipelineResource? DatePipelineResource
        {
            get => _datePipelineResource;
            // A date pipeline can only be attached in new-model mode; setting it while editing an
            // existing model throws, even for null.
            set => _datePipelineResource = IsExistingModel
                ? throw new InvalidOperationException()
                : value;
        }

        /// <summary>
        /// Maybe is not XML-serialized directly; SerializedSolution maps an empty Maybe to null and
        /// back.
        /// </summary>
        [XmlIgnore]
        public Maybe<SolutionResource> Solution { get; set; }

        [CanBeNull]
        [XmlElement(nameof(Solution))]
        public SolutionResource SerializedSolution
        {
            [ForXmlSerializationOnly]
            get => Solution.OrNull();
            [ForXmlSerializationOnly]
            set => Solution = MaybeEx.Maybe(value);
        }

        /// <summary>
        /// Serialized through SerializedSolutionMetadata in the same way as Solution.
        /// </summary>
        [XmlIgnore]
        public Maybe<SolutionMetadata> SolutionMetadata { get; set; }

        [CanBeNull]
        [XmlElement(nameof(SolutionMetadata))]
        public SolutionMetadata SerializedSolutionMetadata
        {
            [ForXmlSerializationOnly]
            get => SolutionMetadata.OrNull();
            [ForXmlSerializationOnly]
            set => SolutionMetadata = MaybeEx.Maybe(value);
        }

        public ModelWizardPage CurrentPage { get; set; }
        public bool ModelCreated { get; set; }
        public bool DeployAnalytics { get; set; }

        [NoFastClone]
        public Resource ModelLocation
        {
            // Resolution order: an explicitly set location, then the public folder when the UX
            // switch is on, then the parent if a model may live under it, then the personal
            // folder, and finally the public folder.
            get
            {
                if (_modelLocation != null)
                {
                    return _modelLocation;
                }
                if (ModellerSwitch.ModelWizardUXImprovements.Enabled)
                {
                    return Organization.CurrentSafe.PublicFolder;
                }
                
                // A new ModelResource is created here only as a type sample for the parent-child
                // check.
                if (Parent != null && ResourceTypeInfoManager.Instance.CanBeChildOf(new ModelResource(), Parent))
                {
                    return Parent;
                }
                return OrganizationProfile.Current.PersonalFolder?.Value ?? Organization.CurrentSafe.PublicFolder;
            }
            set => _modelLocation = value;
        }

        /// <summary>
        /// Nested resources are cloned rather than shared, so edits on the clone do not reach the
        /// original; null members are skipped and stay null on the clone.
        /// </summary>
        public override Resource Clone()
        {
            var clonedWizard = (ModelWizardResource)base.Clone();
            clonedWizard._existingModelResourceId = _existingModelResourceId;
            clonedWizard.ParentDataSourceId = ParentDataSourceId;
            clonedWizard.RequestedDatasourcePackageId = RequestedDatasourcePackageId;

            if (ModelResource is not null)
            {
                clonedWizard.ModelResource = (ModelResource)ModelResource.Clone();
            }
            if (DataSourceResource is not null)
            {
                clonedWizard.DataSourceResource = (DataSourceResource)DataSourceResource.Clone();
            }
            if (_datePipelineResource is not null)
            {
                clonedWizard._datePipelineResource = (PipelineResource)_datePipelineResource.Clone();
            }
            if (_modelLocation is not null)
            {
                clonedWizard._modelLocation = (Folder)_modelLocation.Clone();
            }
            return clonedWizard;
        }
    }
}
