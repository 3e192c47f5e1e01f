/*
 * Builds the analytics overrides for a date dimension from a DateSettings instance.
 * GetCalendarAnalytics covers the hierarchies whose Id matches one calendar. The public
 * SourceAnalytics covers all hierarchies and then adds disabled measures and attributes. Both go
 * through CreateSourceAnalytics, which picks the ordered path when SupportsTabularDeployment is
 * true and the captioned path otherwise. Each path adds hierarchy overrides first, then attributes
 * for each level, then one attribute set for the shared date column. The AnalyticsOverrides value
 * is threaded through every With* call, and each call's result is reassigned and passed on to the
 * next step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Date {
	/// <summary>
	/// Registered as one shared instance that is resolved only through
	/// IDateSettingAnalyticsProvider.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IDateSettingAnalyticsProvider) })]
	public class DateSettingAnalyticsProvider : IDateSettingAnalyticsProvider {
		// Only the hierarchy builders use this, to turn each calendar hierarchy's Id into the id
		// stored in HierarchyAnalyticsOverrides. That is why those builders are instance methods.
		private ICalendarToHierarchyIdConverter _calendarToHierarchyIdConverter;
		public DateSettingAnalyticsProvider(ICalendarToHierarchyIdConverter calendarToHierarchyIdConverter) {
			_calendarToHierarchyIdConverter = calendarToHierarchyIdConverter;
		}
		
		// If no hierarchy has this Id, the list is empty and the result still has the dimension
		// enabled and the date column attributes, but no hierarchies. Duplicate Ids are all
		// included. MeasureGroupEnabled is left null here, and no measures are disabled.
		public AnalyticsOverrides GetCalendarAnalytics(Guid calendarId, DateSettings dateSettings) {
			var singleHierarchy = dateSettings.CalendarHierarchies.Where(h => h.Id == calendarId).ToArray();
			return SourceAnalytics(dateSettings, singleHierarchy);
		}
		// Unlike the per-calendar overload, this one sets the measure group explicitly to false
		// and then adds the disabled measures and attributes.
		public AnalyticsOverrides SourceAnalytics(DateSettings dateSettings) {
			var analyticsOverrides = CreateSourceAnalytics(dateSettings, dateSettings.CalendarHierarchies, enableMeasureGroup: false);
			analyticsOverrides = WithDisabledMeasuresAndNonLevelAttributes(dateSettings, analyticsOverrides);
			return analyticsOverrides;
		}

		// Leaves enableMeasureGroup at its null default, so the measure group state is not set.
		private AnalyticsOverrides SourceAnalytics(DateSettings settings, IReadOnlyList<CalendarHierarchy> calendarHierarchies) {
			return CreateSourceAnalytics(settings, calendarHierarchies);
		}

		// The "disabled" sequence holds the columns that are kept as attributes: every level
		// column including the date one, plus the date key. In tabular mode it also holds each
		// level's order column and the date order column. Every column gets a disabled measure,
		// and every column outside that set gets a disabled attribute.
		private static AnalyticsOverrides WithDisabledMeasuresAndNonLevelAttributes(DateSettings dateSettings, AnalyticsOverrides analyticsOverrides) {
			var disabled = dateSettings.AllLevelColumns(true)
				.Append(dateSettings.DateKeyColumn);

			if (dateSettings.SupportsTabularDeployment) {
				// Only the first culture decides the ordered path columns. First() throws if
				// Cultures is empty.
				var cultureInfo = dateSettings.Cultures.First();
				var orderedPathColumns = GetOrderedPathColumns(dateSettings, cultureInfo);
				
				disabled = disabled.Concat(orderedPathColumns)
					.Append(new OrderedDateColumn(DateSettings.CaptionMaxLength).OrderColumn());
			}

			// Materialized once because the columns are used twice, for measures and for the
			// Except. Except also drops duplicate columns from the attribute list.
			var allColumns = dateSettings.GetColumns().ToArray();
			var unDisabled = allColumns.Except(disabled);

			analyticsOverrides = WithDisabledMeasures(analyticsOverrides, allColumns);
			analyticsOverrides = WithDisabledAttributes(analyticsOverrides, unDisabled);
			return analyticsOverrides;
		}

		// Maps every level of every hierarchy to its order column, using the same culture and
		// CaptionMaxLength as the hierarchy builders so that the results line up.
		private static IEnumerable<IColumn> GetOrderedPathColumns(DateSettings dateSettings, CultureInfo cultureInfo) {
			return dateSettings.CalendarHierarchies
				.SelectMany(h => h.OrderedLevelColumns(cultureInfo, DateSettings.CaptionMaxLength))
				.Select(c => c.OrderColumn());
		}

		private AnalyticsOverrides CreateSourceAnalytics(
			DateSettings settings,
			IReadOnlyList<CalendarHierarchy> calendarHierarchies,
			bool? enableMeasureGroup = null) {
			// ToArray runs the lazy builder right away, so the converter is called once for each
			// hierarchy at this point.
			var hierarchyAnalyticsOverrides = settings.SupportsTabularDeployment 
				? CreateOrderedHierarchyAnalytics(calendarHierarchies, settings).ToArray()
				: CreateCaptionedHierarchyAnalytics(calendarHierarchies).ToArray();

			var analyticsOverrides = new AnalyticsOverrides(AnalyticsDimensionType.Date,
				DimensionEnabled: true, MeasureGroupEnabled: enableMeasureGroup,
				Attributes: Array.Empty<AttributeAnalyticsOverrides>(),
				Measures: Array.Empty<MeasureAnalyticsOverrides>(),
				DimensionHierarchies: hierarchyAnalyticsOverrides);
			// Must use the same mode test as the hierarchy step, so the attribute names match the
			// level names referenced above.
			analyticsOverrides = settings.SupportsTabularDeployment
				? WithOrderedSourceAnalytics(settings, calendarHierarchies, analyticsOverrides)
				: WithCaptionedSourceAnalytics(settings, calendarHierarchies, analyticsOverrides);
			return analyticsOverrides;
		}

		// For each hierarchy, the level names are its ordered level columns. When TimePeriods
		// includes the Date flag, the date column's name is added last; otherwise the conditional
		// yields null and NotNull drops it. The hierarchy is natural by default, with the calendar
		// name as caption and an empty description.
		private IEnumerable<HierarchyAnalyticsOverrides> CreateOrderedHierarchyAnalytics(IReadOnlyList<CalendarHierarchy> calendarHierarchies,
			DateSettings settings) {
			foreach (var hierarchy in calendarHierarchies) {
				var columns = hierarchy.OrderedLevelColumns(settings.Cultures.First(), DateSettings.CaptionMaxLength)
					.Append(hierarchy.TimePeriods.HasFlag(TimePeriods.Date)
						? new OrderedDateColumn(DateSettings.CaptionMaxLength)
						: null)
					.NotNull()
					.Select(level => level.Name)
					.ToArray();
				yield return new HierarchyAnalyticsOverrides(_calendarToHierarchyIdConverter.Generate(hierarchy.Id),
					new LocalizableString(hierarchy.CalendarName), LocalizableString.Empty,
					NaturalByDefault: true, Levels: columns);
			}
		}
		
		// Works like the ordered builder, but uses captioned level columns and
		// CaptionedDateColumn, so no culture or caption length is needed.
		private IEnumerable<HierarchyAnalyticsOverrides> CreateCaptionedHierarchyAnalytics(IEnumerable<CalendarHierarchy> calendarHierarchies) {
			foreach (var hierarchy in calendarHierarchies) {
				var columns = hierarchy.CaptionedLevelColumns
					.Append(hierarchy.TimePeriods.HasFlag(TimePeriods.Date)
						? new CaptionedDateColumn()
						: null)
					.NotNull()
					.Select(level => level.Name)
					.ToArray();
				yield return new HierarchyAnalyticsOverrides(_calendarToHierarchyIdConverter.Generate(hierarchy.Id),
					new LocalizableString(hierarchy.CalendarName), LocalizableString.Empty,
					NaturalByDefault: true, Levels: columns);
			}
		}

		// Each level adds two attributes: the level, sorted by its order column, and the order
		// column as a level-display attribute that is PropertyOf the level. A fiscal mapper is
		// used for fiscal hierarchies. The date column pair is added once after the loop, with the
		// regular mapper and no PropertyOf, even when no hierarchy includes Date.
		private static AnalyticsOverrides WithOrderedSourceAnalytics(DateSettings settings, IReadOnlyList<CalendarHierarchy> calendarHierarchies, AnalyticsOverrides analytics) {
			foreach (var hierarchy in calendarHierarchies) {
				var mapper = CreateColumnTypeMapper(hierarchy.Type == CalendarType.Fiscal);

				foreach (var level in hierarchy.OrderedLevelColumns(settings.Cultures.First(), DateSettings.CaptionMaxLength)) {
					analytics = analytics.WithAttribute(GenerateOrderedAttributeAnalytics(level, mapper));
					analytics = analytics.WithAttribute(GenerateOrderedByAttributeAnalytics(level, mapper, includePropertyOf: true));
				}
			}

			var dateColumn = new OrderedDateColumn(DateSettings.CaptionMaxLength);
			var mapper2 = new CalendarColumnTypeMapper();
			analytics = analytics.WithAttribute(GenerateOrderedAttributeAnalytics(dateColumn, mapper2));
			analytics = analytics.WithAttribute(GenerateOrderedByAttributeAnalytics(dateColumn, mapper2, includePropertyOf:false));

			return analytics;
		}

		// Each level's nextLevel refers to the column that follows it in the hierarchy's captioned
		// list, or is null for the last level. For levels A, B, C, A points to B, B points to C,
		// and C points to nothing. The date attribute is added once at the end with no next level.
		private static AnalyticsOverrides WithCaptionedSourceAnalytics(DateSettings settings, IReadOnlyList<CalendarHierarchy> calendarHierarchies, AnalyticsOverrides analytics) {
			foreach (var hierarchy in calendarHierarchies) {
				var mapper = CreateColumnTypeMapper(hierarchy.Type == CalendarType.Fiscal);

				var captionedColumns = hierarchy.CaptionedLevelColumns.ToArray();
				foreach (var level in captionedColumns) {
					var nextLevel = captionedColumns
						.After(level)
						.FirstOrDefault()
						.Safe(c => new LocalColumnReference(c.Column));
					analytics = analytics.WithAttribute(
						GenerateCaptionedAttributeAnalytics(settings, level, mapper, nextLevel));
				}
			}

			var dateColumn = new CaptionedDateColumn();
			var mapper2 = new CalendarColumnTypeMapper();
			analytics = analytics.WithAttribute(
				GenerateCaptionedAttributeAnalytics(settings, dateColumn, mapper2, nextLevel: null));
			return analytics;
		}

		// Every given column gets a measure override keyed by its database name with enabled
		// false, folded into the running overrides.
		private static AnalyticsOverrides WithDisabledMeasures(AnalyticsOverrides analyticsOverrides, IEnumerable<IColumn> columns) {
			return columns.Aggregate(analyticsOverrides, (a, c) => a.WithMeasure(new MeasureAnalyticsOverrides(c.Name.Database, false)));
		}
		// Starts from the default attribute override for each column's database name and sets only
		// Enabled to false.
		private static AnalyticsOverrides WithDisabledAttributes(AnalyticsOverrides analyticsOverrides, IEnumerable<IColumn> columns) {
			return columns.Aggregate(analyticsOverrides, (a, c) => a.WithAttribute(AttributeAnalyticsOverrides.CreateDefault(c.Name.Database) with { Enabled = false }));
		}
		// Captions are keyed by culture LCID, so repeated cultures would make ToDictionary throw.
		// The name column is the en-US caption looked up with Get. PropertyOf is set only while
		// the RelativeCalendarLevelAttributes switch is enabled.
		private static AttributeAnalyticsOverrides GenerateCaptionedAttributeAnalytics(DateSettings dateSettings, ICaptionedColumn column, ICalendarColumnTypeMapper mapper, ILocalColumnReference? nextLevel) {
			var captions = GetCaptions(dateSettings, column).ToDictionary(c => c.LCID, c => c.Caption);
			return AttributeAnalyticsOverrides.CreateDefault(column.Name) with {
				ReportingType = mapper.GetReportingType(column.CalendarColumnType),
				CaptionColumns = captions,
				NameColumn = captions.Get(Lcids.EnglishUS),
				PropertyOf = ModellerCoreSwitch.RelativeCalendarLevelAttributes.Enabled ? nextLevel : null
			};
		}
		// The level attribute sorts by the column returned from OrderColumn(), which is the same
		// column that GenerateOrderedByAttributeAnalytics exposes as its own attribute.
		private static AttributeAnalyticsOverrides GenerateOrderedAttributeAnalytics(IOrderedColumn column, ICalendarColumnTypeMapper mapper) {
			var orderByColumn = new LocalColumnReference(column.OrderColumn());
			return AttributeAnalyticsOverrides.CreateDefault(column.Name) with {
				ReportingType = mapper.GetReportingType(column.CalendarColumnType),
				OrderByAttribute = orderByColumn
			};
		}
		// Names the attribute after OrderedColumnName(). With includePropertyOf it becomes a
		// property of the level column; the date column call passes false.
		private static AttributeAnalyticsOverrides GenerateOrderedByAttributeAnalytics(IOrderedColumn column, ICalendarColumnTypeMapper mapper, bool includePropertyOf) {
			return AttributeAnalyticsOverrides.CreateDefault(column.OrderedColumnName()) with {
				ReportingType = mapper.GetReportingType(column.CalendarColumnType),
				PropertyOf = includePropertyOf ? new LocalColumnReference(column.Column) : null,
				AttributeDisplayType = AttributeDisplayType.Level
			};
		}

		// Fiscal hierarchies get FiscalCalendarColumnTypeMapper, and all others, including the
		// date column, get CalendarColumnTypeMapper.
		private static ICalendarColumnTypeMapper CreateColumnTypeMapper(bool isFiscal) {
			var mapper = isFiscal
				? (ICalendarColumnTypeMapper)new FiscalCalendarColumnTypeMapper()
				: new CalendarColumnTypeMapper();
			return mapper;
		}

		// A null column yields no captions. Otherwise it yields one (LCID, caption) pair per
		// culture, in Cultures order.
		private static IEnumerable<(int LCID, string Caption)> GetCaptions(DateSettings dateSettings, ICaptionedColumn captionedColumn) {
			if (captionedColumn == null)
				return Array.Empty<(int, string)>();

			return dateSettings.Cultures.Select(cultureInfo => (cultureInfo.LCID, captionedColumn.CaptionName(cultureInfo)));
		}

	}
}
