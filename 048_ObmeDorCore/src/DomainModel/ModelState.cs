/*
 * Holds the editable settings of one model: identity, name, time zone, culture, collation,
 * warehouse, OData and Tableau options, plus lists of process configurations and user parameters.
 * The public short constructors chain through a private one that fills every setting from
 * ModelDefaults and fresh credentials, then into the full constructor. Callers change the lists
 * only through the add and remove methods, since the process-configuration getter hands out
 * copies. ClearSensitiveInfo and RegenerateId change one member each and leave the rest as they
 * are.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Cryptography.Bouncy;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Tableau;
using ObmeDor.DataSource;
using ObmeDor.SqlGraph;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel
{
    [NoAutomaticRegistration]
    public partial class ModelState : IModelState
    {
        /// <summary>
        /// Not readonly because the ProcessConfigurations setter swaps in a new list.
        /// </summary>
        private List<ProcessConfiguration> _processConfigurations;
        /// <summary>
        /// Readonly only as a reference; its contents still change through AddParameter and
        /// RemoveParameter.
        /// </summary>
        private readonly List<UserParameter> _parameters;

        /// <summary>
        /// Same as the constructor below with sourceDimensionsVersion set to 0.
        /// </summary>
        public ModelState(IModelName name)
            : this(name, new PasswordGenerator(), sourceDimensionsVersion:0) { }

        public ModelState(IModelName name, int sourceDimensionsVersion)
            : this(name, new PasswordGenerator(),sourceDimensionsVersion) { }
        
        /// <summary>
        /// The one password generator built by the public constructors serves both the OData
        /// credentials here and the Tableau reader credentials in the body.
        /// </summary>
        private ModelState(IModelName name, IPasswordGenerator passwordGenerator, int sourceDimensionsVersion)
            : this(DomainObjectId.New(), name,
                LocalizableString.Empty,
                Array.Empty<ProcessConfiguration>(),
                ModelDefaults.DefaultTimeZoneId,
                ModelDefaults.DefaultCultureName,
                Array.Empty<UserParameter>(),
                ModelProcessOptions.Default,
                new ForceWarehouseOnly(false),
                new ModelProfileOptions(),
                ModelDefaults.DefaultCollation,
                new OptimizeForWarehouse(false),
                new DeployCalculations(false),
                new EnableOData(false), ODataUserCredentials.Create(passwordGenerator),
                SemanticLayerType.Tabular,
                sourceDimensionsVersion,
                ModelDefaults.DefaultMeasuresHaveNamePriorityInTabular
                )
        {
            // Runs after the chained full constructor, which never sets this property; a state
            // built directly through the full constructor keeps the property's default until
            // something assigns it.
            TableauReaderCredentials = TableauReaderCredentials.Create(passwordGenerator);
        }

        /// <summary>
        /// The full constructor the others chain to; the model converters (061 ModelConverter, 068
        /// ModelResourceConverter) call it with their arguments in this order.
        /// </summary>
        public ModelState(DomainObjectId id,
                          IModelName name,
                          LocalizableString description,
                          IEnumerable<ProcessConfiguration> processConfigurations,
                          BclTimeZoneId timeZoneId,
                          string defaultCultureName,
                          IEnumerable<UserParameter> parameters,
                          ModelProcessOptions processOptions,
                          ForceWarehouseOnly forceWarehouseOnly,
                          ModelProfileOptions profileOptions,
                          Collation lastKnownCollation,
                          OptimizeForWarehouse optimizeForWarehouseReporting,
                          DeployCalculations deployCalculations,
                          EnableOData enableOData,
                          ODataUserCredentials oDataUserCredentials,
                          SemanticLayerType semanticLayerType,
                          int sourceDimensionsVersion,
                          MeasuresHaveNamePriorityInTabular measuresHaveNamePriorityInTabular)
        {
            Id = id;
            Name = name;
            Description = description;
            // ToList copies the input, so later changes to the caller's sequence do not reach this
            // state.
            _processConfigurations = processConfigurations.ToList();
            TimeZoneId = timeZoneId;
            DefaultCultureName = defaultCultureName;
            _parameters = parameters.ToList();
            ProcessOptions = processOptions;
            ForceWarehouseOnly = forceWarehouseOnly;
            ProfileOptions = profileOptions;
            LastKnownCollation = lastKnownCollation;
            OptimizeForWarehouseReporting = optimizeForWarehouseReporting;
            DeployCalculations = deployCalculations;
            EnableOData = enableOData;
            ODataUserCredentials = oDataUserCredentials;
            SemanticLayerType = semanticLayerType;
            SourceDimensionsVersion = sourceDimensionsVersion;
            MeasuresHaveNamePriorityInTabular = measuresHaveNamePriorityInTabular;
            // Not a constructor argument, so every new state starts with the default Tableau
            // options whatever the other arguments are.
            TableauOptions = TableauOptions.Default;
        }
       
        public static class ModelDefaults
        {
            public static string DefaultCultureName => "en";

            /// <summary>
            /// Reads the machine's local zone on each access, so the default can differ between
            /// hosts.
            /// </summary>
            public static BclTimeZoneId DefaultTimeZoneId => new BclTimeZoneId(TimeZoneInfo.Local.Id);

            /// <summary>
            /// Case-insensitive but accent-sensitive, so names differing only in letter case
            /// compare equal while accented and plain letters do not.
            /// </summary>
            public static Collation DefaultCollation => Collation.DictionarySort(
                caseSensitive: false,
                accentSensitive: true
            );

            public static MeasuresHaveNamePriorityInTabular DefaultMeasuresHaveNamePriorityInTabular => new MeasuresHaveNamePriorityInTabular(true);
        }

        public DomainObjectId Id { get; private set; }
        public IModelName Name { get; set; }
        public LocalizableString Description { get; set; }
        /// <summary>
        /// Derived from Name on each read, so assigning a new Name changes it too.
        /// </summary>
        public string DatabaseName => Name.Database;

        public BclTimeZoneId TimeZoneId { get; set; }
        public string DefaultCultureName { get; set; }
        public Collation LastKnownCollation { get; set; }

        public ForceWarehouseOnly ForceWarehouseOnly { get; set; }
        public DeployCalculations DeployCalculations { get; set; }
        public OptimizeForWarehouse OptimizeForWarehouseReporting { get; set; }
        public ModelProcessOptions ProcessOptions { get; set; }
        /// <summary>
        /// Get-only, so it stays the instance given to the constructor.
        /// </summary>
        public ModelProfileOptions ProfileOptions { get; }
        public EnableOData EnableOData { get; set; }
        public ODataUserCredentials ODataUserCredentials { get; set; }
        public TableauOptions TableauOptions { get; set; }
        public TableauReaderCredentials TableauReaderCredentials { get; set; }

        #region ProcessConfiguration

        public IReadOnlyList<ProcessConfiguration> ProcessConfigurations
        {
            // Each read returns a new copy; adding to or removing from the result leaves the state
            // unchanged.
            get { return _processConfigurations.ToList(); }
            set { _processConfigurations = value.ToList(); }
        }

        /// <summary>
        /// No duplicate check: adding the same configuration twice keeps both entries.
        /// </summary>
        public void AddProcessConfiguration(ProcessConfiguration processConfiguration)
        {
            _processConfigurations.Add(processConfiguration);
        }

        public void DeleteProcessConfiguration(Guid processConfigurationId)
        {
            // Removes every configuration with that id; an unknown id removes nothing and raises
            // no error.
            _processConfigurations.RemoveAll(p => p.Id == processConfigurationId);
        }

        #endregion

        public SemanticLayerType SemanticLayerType { get; set; }
        public int SourceDimensionsVersion { get; set; }
        public MeasuresHaveNamePriorityInTabular MeasuresHaveNamePriorityInTabular { get; set; }


        #region UserParameters
        /// <summary>
        /// Exposes the backing list itself rather than a copy, so a held reference sees later
        /// additions and removals.
        /// </summary>
        public IReadOnlyList<UserParameter> UserParameters => _parameters;
        public void AddParameter(UserParameter userParameter)
        {
            _parameters.Add(userParameter);
        }

        public void RemoveParameter(Guid parameterId)
        {
            // Each parameter id is cast to Guid before comparing; all matches are removed and no
            // match is a no-op.
            _parameters.RemoveAll(p => ((Guid)p.Id) == parameterId);
        }
        #endregion

        public void ClearSensitiveInfo()
        {
            // Replaces the generated OData credentials with a new instance built from an empty
            // string.
            this.ODataUserCredentials = new ODataUserCredentials(string.Empty);
        }

        /// <summary>
        /// Gives the state a fresh identity while keeping every other setting.
        /// </summary>
        public void RegenerateId()
        {
            Id = DomainObjectId.New();
        }
    }
}
