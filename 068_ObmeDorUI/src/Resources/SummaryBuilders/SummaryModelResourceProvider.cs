/*
 * Supplies the model resource for summary building by searching the given resource's ancestors
 * through the insecure resource service. The search is deferred until the first FindModelResource
 * call, and its result is cached. When no ancestor model is found, the provider returns a
 * ModelResource whose Data is a placeholder state filled with model defaults and empty values.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Tableau;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public class SummaryModelResourceProvider : IModelResourceProvider
    {
        /// <summary>
        /// Lazy with the default thread-safety mode runs the ancestor search at most once and
        /// returns the same instance on every later call.
        /// </summary>
        private readonly Lazy<ModelResource> _lazyModelResource;

        public SummaryModelResourceProvider(Resource resource, IInsecureResourceService insecureResourceService)
        {
            // The constructor keeps the resource and service only inside the lambda; nothing is
            // searched until Value is read.
            _lazyModelResource = new Lazy<ModelResource>(() => FindModelInAncestors(resource, insecureResourceService));
        }

        public IModelResource FindModelResource()
        {
            return _lazyModelResource.Value;
        }

        private static ModelResource FindModelInAncestors(Resource resource, IInsecureResourceService insecureResourceService)
        {
            // The fallback factory runs only when the search yields nothing, so callers always get
            // a non-null ModelResource.
            return resource.FindResourceInAncestors<ModelResource>(insecureResourceService).Or(() => new ModelResource { Data = new NullModel() });
        }

        /// <summary>
        /// Placeholder model state whose properties return defaults or empty values.
        /// </summary>
        private class NullModel : IModelState
        {
            /// <summary>
            /// A fresh id is generated on every read, so two reads never return the same id.
            /// </summary>
            public DomainObjectId Id { get { return DomainObjectId.New(); } }
            public string DatabaseName { get { return string.Empty; } }
            public IModelName Name { get; set; } = new ModelName(LocalizableString.Empty);
            public LocalizableString Description { get; set; } = LocalizableString.Empty;
            public BclTimeZoneId TimeZoneId { get; set; } = ModelState.ModelDefaults.DefaultTimeZoneId;
            public string DefaultCultureName { get; set; } = ModelState.ModelDefaults.DefaultCultureName;
            public Collation LastKnownCollation { get; set; } = ModelState.ModelDefaults.DefaultCollation;
            /// <summary>
            /// A new options object is returned on each read, so changes to it are not kept.
            /// </summary>
            public ModelProfileOptions ProfileOptions { get { return new ModelProfileOptions(); } }
            public ForceWarehouseOnly ForceWarehouseOnly { get; set; } = new ForceWarehouseOnly(false);
            public DeployCalculations DeployCalculations { get; set; } = new DeployCalculations(false);
            public OptimizeForWarehouse OptimizeForWarehouseReporting { get; set; } = new OptimizeForWarehouse(false);
            /// <summary>
            /// No initializer, so this holds the enum's zero value, and SourceDimensionsVersion
            /// starts at zero.
            /// </summary>
            public SemanticLayerType SemanticLayerType { get; set; }
            public ModelProcessOptions ProcessOptions { get; set; } = ModelProcessOptions.Default;
            public int SourceDimensionsVersion { get; set; }
            public EnableOData EnableOData { get; set; } = new EnableOData(false);
            public ODataUserCredentials ODataUserCredentials { get; set; } = new ODataUserCredentials(string.Empty);
            public TableauOptions TableauOptions { get; set; } = TableauOptions.Default;
            public TableauReaderCredentials TableauReaderCredentials { get; set; } = new TableauReaderCredentials(string.Empty, string.Empty);
            public IReadOnlyList<ProcessConfiguration> ProcessConfigurations { get; set; } = Array.Empty<ProcessConfiguration>();
            public MeasuresHaveNamePriorityInTabular MeasuresHaveNamePriorityInTabular { get; set; } = ModelState.ModelDefaults.DefaultMeasuresHaveNamePriorityInTabular;
            /// <summary>
            /// Get-only and empty, so this placeholder never carries parameters.
            /// </summary>
            public IReadOnlyList<UserParameter> UserParameters { get; } = Array.Empty<UserParameter>();

            public void AddProcessConfiguration(ProcessConfiguration processConfiguration)
            {
                throw new NotImplementedException();
            }

            public void DeleteProcessConfiguration(Guid processConfigurationId)
            {
                throw new NotImplementedException();
            }

            public void AddParameter(UserParameter userParameter)
            {
                throw new NotImplementedException();
            }

            public void RemoveParameter(Guid parameterId)
            {
                throw new NotImplementedException();
            }

            public void ClearSensitiveInfo()
            {
                throw new NotImplementedException();
            }

            public void RegenerateId()
            {
                throw new NotImplementedException();
            }
        }
    }
}
