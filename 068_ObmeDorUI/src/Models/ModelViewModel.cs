/*
 * Edits a model resource through UI-bound properties. Getters read the resource and its model
 * state, and setters write back by wrapping raw values in the domain's value types or by replacing
 * immutable option records. The time zone, the start time of daily process schedules and the
 * simple-model-view flag are linked. Changing the time zone or the start time calls
 * SyncSimpleModelViewTimeZone, which in simple view copies the model's zone, converted to a tzdb
 * zone, onto every daily schedule. Schedule times travel as invariant "yyyy-MM-dd HH:mm:ss"
 * strings in which only the time of day matters.
 */
namespace ObmeDor.UI.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using NodaTime;
    using NodaTime.Text;
    using Pelvazo.Attributes;
    using GarmeFen.Core;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Security;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.SqlGraph;
    using ObmeDor.UI.Controllers.SolutionUpgrade;
    using ObmeDor.UI.Localization;
    using ObmeDor.UI.Models.DataSource;
    using ObmeDor.UI.Processing;
    using ObmeDor.UI.Resources;
    using CollectionExtensions = Pelvazo.Collections.CollectionExtensions;

    [UsedInTypeScript]
    public class ModelViewModel : ResourceViewModel<ModelResource>, IModelViewModel
    {
        #region ctor

        public ModelViewModel(
            ModelResource modelResource,
            ITimeZoneProvider timeZoneProvider,
            IReadOnlySolutionAccess solutionAccess,
            IModelODataUrlResolver modelODataUrlResolver,
            IUserProvider user) : base(modelResource)
        {
            this.timeZoneProvider = timeZoneProvider;
            this.solutionAccess = solutionAccess;
            this.modelODataUrlResolver = modelODataUrlResolver;
            this.user = user;
            // The invariant culture keeps StartAfter's format and parsing independent of the
            // server or user locale.
            this._localDateTimePattern = LocalDateTimePattern.Create("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        #endregion // ctor

        #region fields

        private ITimeZoneProvider timeZoneProvider;
        private IReadOnlySolutionAccess solutionAccess;
        private IModelODataUrlResolver modelODataUrlResolver;
        private IUserProvider user;

        private readonly LocalDateTimePattern _localDateTimePattern;

        #endregion // fields

        private IModelState Model => this.Resource.Data;

        public Guid ModelResourceId => Resource.Id;

        /// <summary>
        /// When any link in the reference chain is null, the coalescing falls back to the enum's
        /// zero value, so this getter does not return null.
        /// </summary>
        public global::GarmeFen.Core.Resources.DataSources.StorageEngine? StorageEngine
            => Resource.ModelServerResourceReference?.ResourceForRead?.Data.Cube.StorageEngine ?? default(global::GarmeFen.Core.Resources.DataSources.StorageEngine);

        public string SemanticLayerType => Model.SemanticLayerType.ToString();

        public string? ModelServerId
        {
            // A null Guid? formats as an empty string, so a model with no server yields "" rather
            // than null.
            get => Resource.ModelServerId.ToString();
            // Any text that is not a GUID, including null or "", clears the server id instead of
            // throwing.
            set => Resource.ModelServerId = Guid.TryParse(value, out Guid parsedGuid) ? parsedGuid : null;
        }

        // For purpose of the schedule validation, this timezone serves as a target timezone in which we
        // check fullfillment of the daily schedule.
        // A daily schedule is stored in a timezone of its date time.
        public string TimeZoneId
        {
            get => Model.TimeZoneId;
            set
            {
                // The zone is stored before syncing because SyncSimpleModelViewTimeZone reads
                // Model.TimeZoneId back.
                Model.TimeZoneId = new BclTimeZoneId(value);
                this.SyncSimpleModelViewTimeZone();
            }
        }

        public bool ShowSimpleModelView => this.solutionAccess.ModelRestrictedToSimpleModelView(this.Resource.Properties, this.user.User);

        public string MeasureNaming
        {
            // Only the exact, case-sensitive string "Default" turns name priority on. "Legacy",
            // "default" or any other value turns it off.
            get => Model.MeasuresHaveNamePriorityInTabular.Value ? "Default" : "Legacy";
            set => Model.MeasuresHaveNamePriorityInTabular = new MeasuresHaveNamePriorityInTabular(value == "Default");
        }

        /// <summary>
        /// The values must match the strings that MeasureNaming compares against and returns.
        /// </summary>
        public IEnumerable<LabeledOptionViewModel> MeasureNamingOptions => new LabeledOptionViewModel[]
        {
            new LabeledOptionViewModel(text: ModelText.MeasureNaming_Default, value: "Default"),
            new LabeledOptionViewModel(text: ModelText.MeasureNaming_Legacy, value: "Legacy"),
        };

        public bool DeployCalculations
        {
            get => Model.DeployCalculations;
            set => Model.DeployCalculations = new DeployCalculations(value);
        }

        public string? DefaultCultureName
        {
            get => Model.DefaultCultureName;
            set => Model.DefaultCultureName = value;
        }

        public bool ForceWarehouseOnly
        {
            get => this.Model.ForceWarehouseOnly;
            set => this.Model.ForceWarehouseOnly = new ForceWarehouseOnly(value);
        }
        public string? ModelServerName => this.Resource.ModelServerResourceReference?.Name?.DefaultCultureValue ?? string.Empty;

        public bool OptimizeForWarehouse
        {
            get => this.Model.OptimizeForWarehouseReporting;
            set => this.Model.OptimizeForWarehouseReporting = new OptimizeForWarehouse(value);
        }

        public bool EnableOData
        {
            get => this.Model.EnableOData;
            set => this.Model.EnableOData = new EnableOData(value);
        }

        public string? ODataUrl => this.modelODataUrlResolver.Resolve(this.Resource);

        public string? OverriddenDatabaseName
        {
            // This returns null unless an override is active, even when a database name is stored.
            get => this.OverrideDatabaseName ? this.Model.Name.Database : null;
            // The name is written whether or not OverrideDatabaseName is on, so the getter hides
            // it until the flag is set.
            set => this.Model.Name = this.Model.Name.CloneAndSet(new DatabaseName(value));
        }

        public bool OverrideDatabaseName
        {
            get => !this.Model.Name.ShouldUseDisplayForDatabase;
            // Turning the override off drops the stored database name, and turning it on keeps
            // whatever name exists. The display name is carried over either way.
            set => this.Model.Name = new ModelName(
                display: this.Model.Name.Display,
                database: value ? this.Model.Name.Database : null,
                shouldUseDisplayForDatabase: !value);
        }

        public int MaxParallelMaterializeSource
        {
            get => Model.ProcessOptions.MaxParallelMaterializeSource;
            // ProcessOptions is replaced with a `with` copy rather than mutated, so each setter
            // here assigns a whole new options value.
            set => Model.ProcessOptions = Model.ProcessOptions with
            {
                MaxParallelMaterializeSource = value,
            };
        }

        public int MaxParallelMaterializeResult
        {
            get => Model.ProcessOptions.MaxParallelMaterializeResult;
            set => Model.ProcessOptions = Model.ProcessOptions with
            {
                MaxParallelMaterializeResult = value,
            };
        }

        public override string Name
        {
            get => base.Name;
            set
            {
                // The localized name on the model data and the base resource name are both updated
                // so they stay in agreement.
                Resource.Data.Name = Resource.Data.Name.CloneAndSet(new LocalizableString(value));
                base.Name = value;
            }
        }

        public override string? Description
        {
            get => base.Description;
            set
            {
                Model.Description.SetDefaultCultureValue(value);
                base.Description = value;
            }
        }

        public string? CopilotDescription
        {
            get => this.Resource.Properties.CopilotDescription.DefaultCultureValue;
            set => this.Resource.Properties.CopilotDescription = new LocalizableString(value);
        }


        public bool ProfileFromProcessedDataIfAvailable
        {
            get => Model.ProfileOptions.UseProcessedDataIfAvailable;
            set => Model.ProfileOptions.UseProcessedDataIfAvailable = value;
        }

        public bool SkipOfflineDataSourcesWhenProcessing
        {
            get => Model.ProcessOptions.SkipOfflineDataSourcesWhenProcessing;
            set => Model.ProcessOptions = Model.ProcessOptions with { SkipOfflineDataSourcesWhenProcessing = value };
        }

        public string CompatibilityMode
        {
            get => Model.ProcessOptions.CompatibilityMode.ToString();
            // The text goes through the Version constructor, so "2.1" becomes 2.1 and malformed
            // text throws.
            set => Model.ProcessOptions = Model.ProcessOptions with { CompatibilityMode = new Version(value) };
        }

        public IEnumerable<string> CompatibilityModeOptions => ModelProcessOptionsExtensions.CompatibilityModeOptions.Select(v => v.ToString());

        public IReadOnlyList<ModelOwnerViewModel> ModelOwners => Resource.ModelOwners
            .Select(u => new ModelOwnerViewModel(u.UserId, u.FullName))
            .ToList();

        /// <summary>
        /// Binary collation sets only the sort method, while dictionary collation also carries its
        /// case and accent sensitivity.
        /// </summary>
        public CollationViewModel Collation => Model.LastKnownCollation.SortMethod.Match(
            binary => new CollationViewModel { SortMethod = CollationSortMethod.Binary },
            dictionary => new CollationViewModel
            {
                SortMethod = CollationSortMethod.Dictionary,
                CaseSensitive = dictionary.CaseSensitive,
                AccentSensitive = dictionary.AccentSensitive
            });

        public string? StartAfter
        {
            // The time of the first daily schedule is shown on the default LocalDate, 0001-01-01.
            // For example, 02:30 becomes "0001-01-01 02:30:00".
            get => DailySchedules.None()
                ? null
                : this._localDateTimePattern.Format(default(LocalDate) + DailySchedules.First().Time);
            set
            {
                // With no daily schedules, the value is ignored and no time zone sync happens.
                if (DailySchedules.None())
                {
                    return;
                }

                // Each schedule takes only the time of day from the parsed value, so the date part
                // is discarded. Text that does not match the pattern throws when .Value is read.
                DailySchedules.ForEach(schedule => schedule.Time = this._localDateTimePattern.Parse(value).Value.TimeOfDay);
                this.SyncSimpleModelViewTimeZone();
            }
        }

        /// <summary>
        /// This is rebuilt on each access and filters the process configurations down to those
        /// whose schedule is a DailySchedule.
        /// </summary>
        DailySchedule[] DailySchedules => Model.ProcessConfigurations.Select(c => c.Schedule).OfType<DailySchedule>().ToArray();

        /// <summary>
        ///     Applies <see cref="TimeZone"/> to all <see cref="DailySchedules"/> and
        ///     corresponding `<see cref="Model" />.<see cref="ProcessConfiguration.Schedule" /> when in SimpleModelView mode.
        /// </summary>
        private void SyncSimpleModelViewTimeZone()
        {
            // Schedules keep their own zone unless the current user is restricted to simple model
            // view.
            if (!this.ShowSimpleModelView || DailySchedules.None())
            {
                return;
            }

            // The model's BCL zone id is converted through the provider into the tzdb zone that
            // the schedules use.
            DailySchedules.ForEach(schedule => schedule.TimeZone = timeZoneProvider.ToTzdbTimeZone(Model.TimeZoneId));
        }

        public int SourceDimensionsVersion => Model.SourceDimensionsVersion;
    }
}
