/*
 * Acts as a loader whose source is a DateSettings object rather than a table or query, keeping all
 * of its data in a shared state object and forwarding reads and writes to it. The source schema is
 * built from the date settings' columns. The staging schema comes from the transformer applied to
 * the whole state. Analytics overrides come from the provider applied to the current date
 * settings. Every one of these is recomputed on each read, so changing DateSettings through the
 * state is seen right away. The loader declares no pipeline references, so it has no dependencies.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public class FromDateSettingsLoader : Loader, IFromDateSettingsLoader
	{
		/// <summary>
		/// The same object is handed to the base Loader, so key edits made through Loader and the
		/// date, override and incremental settings here all live in one state instance.
		/// </summary>
		private readonly IFromDateSettingsLoaderState _state;
		private readonly IFromDateSettingsStagingSchemaTransformer _stagingSchemaTransformer;
		private readonly IDateSettingAnalyticsProvider _dateSettingAnalyticsProvider;

		public FromDateSettingsLoader(IFromDateSettingsLoaderState state, IFromDateSettingsStagingSchemaTransformer stagingSchemaTransformer, IDateSettingAnalyticsProvider dateSettingAnalyticsProvider) : base(state)
		{
			_state = state;
			_stagingSchemaTransformer = stagingSchemaTransformer;
			_dateSettingAnalyticsProvider = dateSettingAnalyticsProvider;
		}

		public void SetOverride(ColumnId columnId, LoaderColumnUpdateOptions options)
		{
			_state.OverrideSettings.SetOverride(columnId, options);
		}

		public LoaderColumnUpdateOptions GetOverride(ColumnId columnId)
		{
			return _state.OverrideSettings.GetOverride(columnId);
		}

		public object PreviewTableLock => _state.PreviewTableLock;
		public DateSettings DateSettings => _state.DateSettings;
		public FromSourceLoaderOverrideSettings OverrideSettings => _state.OverrideSettings;
		public GlobalDateFilterSettings GlobalDateFilterSettings => _state.GlobalDateFilterSettings;

		public IncrementalLoadType DefaultIncrementalType
		{
			get { return _state.DefaultIncrementalType; }
			set { _state.DefaultIncrementalType = value; }
		}

		public IncrementalLoadType QuickIncrementalType
		{
			get { return _state.QuickIncrementalType; }
			set { _state.QuickIncrementalType = value; }
		}

		public override IPipelineTableSchema SourceSchema => _state.SourceSchema;
		/// <summary>
		/// Rebuilt from the full state on every access with no caching, so later state changes
		/// always show up.
		/// </summary>
		public override IPipelineTableSchema StagingSchema => _stagingSchemaTransformer.GetStagingSchema(_state);

		/// <summary>
		/// An empty list means the inherited Dependencies always resolves to nothing for this
		/// loader.
		/// </summary>
		public override IReadOnlyList<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();
		/// <summary>
		/// Evaluated against DateSettings as it is at read time, not as it was at construction.
		/// </summary>
		public AnalyticsOverrides AnalyticsOverrides => _dateSettingAnalyticsProvider.SourceAnalytics(_state.DateSettings);

		public override PipelineReportingType DefaultReportingType => PipelineReportingType.Date;
	}

	[NoAutomaticRegistration]
	public class FromDateSettingsLoaderState : LoaderState, IFromDateSettingsLoaderState
	{
		/// <summary>
		/// Created once per state instance, so each state has its own lock and the loader hands out
		/// that same object every time.
		/// </summary>
		public object PreviewTableLock { get; } = new object();

		public DateSettings DateSettings { get; set; }

		public IncrementalLoadType DefaultIncrementalType { get; set; }

		public IncrementalLoadType QuickIncrementalType { get; set; }

		public FromSourceLoaderOverrideSettings OverrideSettings { get; } = new FromSourceLoaderOverrideSettings();

		public GlobalDateFilterSettings GlobalDateFilterSettings { get; } = new GlobalDateFilterSettings();

		/// <summary>
		/// Leaves every other value at its default: DataInfo is a new StepDataInfo, there are no
		/// additional keys, the primary key is null, and the override and global filter settings
		/// are fresh empty instances.
		/// </summary>
		public FromDateSettingsLoaderState(DateSettings dateSettings)
		{
			DateSettings = dateSettings;
		}

		/// <summary>
		/// The base constructor copies keys with ToList, so a null keys argument throws
		/// ArgumentNullException there.
		/// </summary>
		public FromDateSettingsLoaderState(DateSettings dateSettings, IStepDataInfo dataInfo, FromSourceLoaderOverrideSettings overrideSettings, IEnumerable<ILocalColumnReference> keys, ILocalColumnReference primaryKeyColumn, IncrementalLoadType defaultIncrementalType, IncrementalLoadType quickIncrementalType, GlobalDateFilterSettings globalFilterSettings)
			: base(dataInfo, primaryKeyColumn, keys)
		{
			DateSettings = dateSettings;
			// Get-only auto-properties can be assigned in a constructor, so these replace the
			// default instances created by the initializers.
			OverrideSettings = overrideSettings;
			DefaultIncrementalType = defaultIncrementalType;
			QuickIncrementalType = quickIncrementalType;
			GlobalDateFilterSettings = globalFilterSettings;
		}

		/// <summary>
		/// DateSettings.GetColumns() is called on every read, so a null DateSettings makes this
		/// property throw rather than the constructor.
		/// </summary>
		public IPipelineTableSchema SourceSchema => new PipelineTableSchema(DateSettings.GetColumns());
	}
}
