/*
 * Column view model for a lookup step output column that adds the lookup column's name, the
 * relationship path to it and the add-only flag to the shared step column behaviour. Name,
 * database options and data type changes from the base class are written into the hydrated lookup
 * settings. Display and database name updates replace the settings' Name with a modified clone.
 */
using ObmeDor.Core.DomainModel;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Relationship;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.OutColumn
{
    [UsedInTypeScript]
    public sealed class LookupOutColumnViewModel : StepOutColumnViewModel
    {
        private readonly IHydratedLookupSettings _settings;

        public LookupOutColumnViewModel(IHydratedLookupSettings settings, IColumn column, IChangeColumnStepCascader changeColumnStepCascader, IChangeColumnNameUpdater changeColumnNameUpdater, IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater, IStepSnapshotter snapshotter, IStep step, IPipeline pipeline) 
            : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
            _settings = settings;
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.Lookup;

        public string LookupColumnName
        {
            get
            {
                // The display name is taken from the column as resolved against the lookup
                // pipeline's current schema; if that chain yields null, the name recorded in the
                // lookup settings is used.
                return HydratedLookupSettingsHelper.LookupPipelineReference(_settings)
                    .Safe( p => _settings.LookupColumn.Resolve(p.Resolve().Schema)
                    .Safe( c => c.Name.Display))
                    ??_settings.LookupColumn.Name;
            }
        }

        /// <summary>
        /// One relationship view model per lookup path part, in path order; Select is deferred, so
        /// the path is read again each time this is enumerated.
        /// </summary>
        public IEnumerable<RelationshipReferenceViewModel> RelationshipPath => _settings.LookupPath.Select(GetRelationshipReferenceViewModelFromLookupPathPart);

        public bool IsAddOnly
        {
            get => _settings.IsAddOnly;
            set => _settings.IsAddOnly = value;
        }

        private static RelationshipReferenceViewModel GetRelationshipReferenceViewModelFromLookupPathPart(ILookupPathPart lookupPathPart)
        {
            return new RelationshipReferenceViewModel(lookupPathPart.RelationshipReference);
        }

        protected override void SetDisplayName(DisplayName value)
        {
            // Name is replaced by a clone carrying the new display name instead of being changed
            // in place.
            _settings.Name = _settings.Name.CloneAndSet(value);
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            // Only the database options are supplied in the update; the rest of the name is
            // carried over by the clone.
            _settings.Name = _settings.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions { DatabaseOptions = options });
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
            // The new type is stored as an override in the lookup settings.
            _settings.DataTypeOverride = dataType;
        }
    }
}
