/*
 * Holds the date dimension's range and options, and hands columns, hierarchies, cultures and the
 * date format to a column provider. The constructor picks that provider once: an ordered provider
 * when SemanticLayerType is not Multidimensional, and a captioned provider otherwise. Setting
 * SemanticLayerType afterwards changes SupportsTabularDeployment but keeps the same provider.
 * Every constructor overload ends in the full one. GetRows yields one data row per day from
 * FirstDay through EffectiveLastDay, filled by the provider's column populators.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using NodaTime;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.ColumnPopulators;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Date {
	[NoAutomaticRegistration]
	public class DateSettings {
		private readonly IDateSettingsColumnProvider _dateSettingsColumnProvider;
		/// <summary>
		/// Uses a relative last day with a two-year offset, "dd MMM yyyy" as the date format, and
		/// the multidimensional layer.
		/// </summary>
		public DateSettings(LocalDate firstDay, LocalDate lastDay, IEnumerable<CalendarHierarchy> calendarHierarchies, IReadOnlyList<CultureInfo> cultures)
			: this(firstDay, lastDay, calendarHierarchies, cultures, DefaultLastDayIsRelative, DefaultLastDayYearOffset) {
		}
		public DateSettings(LocalDate firstDay, LocalDate lastDay, IEnumerable<CalendarHierarchy> calendarHierarchies, IReadOnlyList<CultureInfo> cultures, bool lastDayIsRelative, int lastDayYearOffset)
			: this(firstDay, lastDay, calendarHierarchies, cultures, lastDayIsRelative, lastDayYearOffset, DefaultDateFormatString, SemanticLayerType.Multidimensional) {
		}
		/// <summary>
		/// Like the overload above, but with DefaultCultures, which is en-US only.
		/// </summary>
		public DateSettings(LocalDate firstDay, LocalDate lastDay, IEnumerable<CalendarHierarchy> calendarHierarchies)
			: this(firstDay, lastDay, calendarHierarchies, DefaultCultures, DefaultLastDayIsRelative, DefaultLastDayYearOffset) {
		}
		/// <summary>
		/// Every default, including a fresh set of four hierarchies with new Guids.
		/// </summary>
		public DateSettings(SemanticLayerType semanticLayerType = SemanticLayerType.Multidimensional)
			: this(DefaultFirstDay, DefaultLastDay, DefaultCalendarHierarchies, DefaultCultures, DefaultLastDayIsRelative, DefaultLastDayYearOffset, DefaultDateFormatString, semanticLayerType) {
		}
		public DateSettings(LocalDate firstDay, LocalDate lastDay, IEnumerable<CalendarHierarchy> calendarHierarchies, IReadOnlyList<CultureInfo> cultures, bool lastDayIsRelative, int lastDayYearOffset, string dateFormat, SemanticLayerType semanticLayerType = SemanticLayerType.Multidimensional) {
			// This must be assigned before the provider is chosen, because
			// SupportsTabularDeployment reads it.
			SemanticLayerType = semanticLayerType;
			_dateSettingsColumnProvider = SupportsTabularDeployment
				? new DateSettingsOrderedColumnProvider(cultures, calendarHierarchies, dateFormat)
				: new DateSettingsCaptionedColumnProvider(cultures, dateFormat, calendarHierarchies);
			FirstDay = firstDay;
			LastDay = lastDay;
			LastDayIsRelative = lastDayIsRelative;
			LastDayYearOffset = lastDayYearOffset;
		}
		public LocalDate FirstDay { get; set; }
		public LocalDate LastDay { get; set; }

		/// <summary>
		/// Built from the machine's current date. If the current year is Y and the offset is 2,
		/// this is 31 December of Y+2.
		/// </summary>
		public LocalDate RelativeLastDay => new LocalDate(DateTime.Today.Year + LastDayYearOffset, 12, 31);

		/// <summary>
		/// When LastDayIsRelative is true, the stored LastDay is ignored.
		/// </summary>
		public LocalDate EffectiveLastDay => LastDayIsRelative
			? RelativeLastDay
			: LastDay;

		public bool LastDayIsRelative { get; set; }
		public int LastDayYearOffset { get; set; }
		public static LocalDate DefaultFirstDay => new LocalDate(2000, 1, 1);
		public static LocalDate DefaultLastDay => new LocalDate(DateTime.Today.Year + 2, 12, 31);
		public static bool DefaultLastDayIsRelative => true;
		public static int DefaultLastDayYearOffset => 2;

		/// <summary>
		/// This is an iterator, so each enumeration creates new hierarchies with new Guids. Two
		/// reads of this property give different Ids.
		/// </summary>
		public static IEnumerable<CalendarHierarchy> DefaultCalendarHierarchies {
			get {
				yield return new RegularCalendarHierarchy(Guid.NewGuid(), CalendarHierarchyText.Calendar_YQMD, TimePeriods.YearQuarterMonthDate, DayOfWeek.Sunday);
				yield return new RegularCalendarHierarchy(Guid.NewGuid(), CalendarHierarchyText.Calendar_YWD, TimePeriods.YearWeekDate, DayOfWeek.Sunday);
				yield return new FiscalCalendarHierarchy(Guid.NewGuid(), CalendarHierarchyText.Fiscal_YQMD, TimePeriods.YearQuarterMonthDate, 1, 1, weekPattern: WeekPattern.CalendarWeeks);
				yield return new FiscalCalendarHierarchy(Guid.NewGuid(), CalendarHierarchyText.Fiscal_YWD, TimePeriods.YearWeekDate, 1, 1, weekPattern: WeekPattern.WholeWeeks52);
			}
		}

		public static IReadOnlyList<CultureInfo> DefaultCultures => ImmutableList.Create(USCulture);

		private static CultureInfo USCulture => CultureInfo.GetCultureInfo(Lcids.EnglishUS);

		public SemanticLayerType SemanticLayerType { get; set; }
		/// <summary>
		/// Any layer type other than Multidimensional counts as tabular.
		/// </summary>
		public bool SupportsTabularDeployment => SemanticLayerType != SemanticLayerType.Multidimensional;
		public const string DefaultDateFormatString = "dd MMM yyyy";
		public const int CaptionMaxLength = 255;
		public string DateFormatString {
			get => _dateSettingsColumnProvider.DateFormatString;
			set => _dateSettingsColumnProvider.DateFormatString = value;
		}
		public const string ShortDayOfWeekFormat = "ddd";
		/// <summary>
		/// Runs lazily and re-reads EffectiveLastDay on every loop pass. If FirstDay is after the
		/// effective last day, no rows are yielded. Each row receives every populator in the
		/// provider's order before it is yielded.
		/// </summary>
		public IEnumerable<IDataRow> GetRows(IStreamDataTableSchema tableSchema, DateTimeZone timeZone) {
			var date = FirstDay;
			while (date <= EffectiveLastDay) {
				IDataRow row = new DataRow();
				foreach (var columnPopulator in _dateSettingsColumnProvider.GetAllColumnPopulators())
					columnPopulator.Populate(row, tableSchema, date, timeZone);
				yield return row;
				date = date.PlusDays(1);
			}
		}

		public IEnumerable<IColumn> GetColumns() {
			return _dateSettingsColumnProvider.GetColumns();
		}
		public IEnumerable<IColumn> GetCalendarColumns(Guid calendarId) {
			return _dateSettingsColumnProvider.GetCalendarColumns(calendarId);
		}

		public IEnumerable<IColumn> AllLevelColumns(bool includeDateColumn) {
			return _dateSettingsColumnProvider.LevelColumns(includeDateColumn);
		}
		public IColumn DateKeyColumn => _dateSettingsColumnProvider.DateColumn;

		/// <summary>
		/// Reads the provider's list, so AddCalendarHierarchy and RemoveCalendarHierarchy act on
		/// the same data.
		/// </summary>
		public IReadOnlyList<CalendarHierarchy> CalendarHierarchies => _dateSettingsColumnProvider.CalendarHierarchies;
		public void AddCalendarHierarchy(CalendarHierarchy calendarHierarchy) {
			_dateSettingsColumnProvider.AddCalendarHierarchy(calendarHierarchy);
		}
		public void RemoveCalendarHierarchy(Guid calendarId) {
			_dateSettingsColumnProvider.RemoveCalendarHierarchy(calendarId);
		}

		public IReadOnlyList<CultureInfo> Cultures => _dateSettingsColumnProvider.Cultures;
	}
}
