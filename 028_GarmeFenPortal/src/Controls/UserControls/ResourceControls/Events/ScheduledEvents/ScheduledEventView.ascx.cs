/*
 * Edits a scheduled event in a web form: start date and time, time zone, recurrence pattern and
 * recurrence range. On init it sets the date formats, fills the drop-down and check lists, and
 * then copies ResourceInstance into the controls; UpdateResource copies the controls back.
 * GetRecurrenceEvent and SetRecurrenceEvent mirror each other around the recurrenceType values
 * "daily", "weekly", "monthly" and "yearly". Both depend on the item values written by
 * PopulateSelectionControls, so those formats must stay in step across all three methods. Hours
 * are edited in 12-hour form with an A.M./P.M. list and stored as 24-hour values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxEditors;
using NodaTime;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Events;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ScheduledEvents
{
	public class ScheduledEventView : InteractiveResourceControl<ScheduledEvent>
	{
		/// <summary>
		/// These three services are stored by the constructor's injection callback; only
		/// PopulateSelectionControls and TimeZone_OnSelectedIndexChanged read them.
		/// </summary>
		private ITimeZoneProvider _timeZoneProvider;
		private DefaultTimeZone _defaultTimeZone;
		private IOrgSettingsStore _settingsStore;

		protected HtmlGenericControl TimeZoneWrapper;
		protected DropDownList TimeZone;
		protected SpinEdit Hours;
		protected SpinEdit Minutes;
		protected DropDownList AmPm;
		protected ASPxDateEdit StartDate;
		protected RadioButtonList recurrenceType;
		protected RadioButton EveryNDays;
		protected SpinEdit NDays;
		protected RadioButton EveryWeekday;
		protected SpinEdit NWeeks;
		protected CheckBoxList DaysOfWeek;
		protected RadioButton NDayNMonths;
		protected SpinEdit Day;
		protected SpinEdit DayOfNMonths;
		protected RadioButton WeeklyMonthly;
		protected DropDownList MonthlyOnWeek;
		protected DropDownList MonthlyWeekdays;
		protected SpinEdit NMonths;
		protected RadioButton YearlyOnDate;
		protected DropDownList YearlyOnMonth;
		protected SpinEdit DayOfMonth;
		protected RadioButton YearlyOnThe;
		protected DropDownList YearlyOnWeek;
		protected DropDownList YearlyWeekdays;
		protected DropDownList YearlyOnTheMonth;
		protected RadioButton NoEndDate;
		protected RadioButton OccurrenceCount;
		protected SpinEdit Occurrences;
		protected RadioButton EndByDate;
		protected ASPxDateEdit EndDate;

		/// <summary>
		/// Used as both the text and the value of the AmPm items; UpdateResource compares
		/// AmPm.SelectedValue against _pm, so the two must stay identical.
		/// </summary>
		private const string _am = "A.M.";
		private const string _pm = "P.M.";

		public ScheduledEventView()
		{
			// The lambda receives the resolved services and keeps them in fields for later page
			// events.
			Modules.FakeInjection.Construct.With((ITimeZoneProvider timeZoneProvider, DefaultTimeZone defaultTimeZone,
				IOrgSettingsStore settingsStore) =>
			{
				_timeZoneProvider = timeZoneProvider;
				_defaultTimeZone = defaultTimeZone;
				_settingsStore = settingsStore;
			});
		}

		public static IEnumerable<string> StyleSheets => Array.Empty<string>();
		public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

		protected override void OnInitSafe(EventArgs e)
		{
			base.OnInitSafe(e);

			// Client script that flags the editor as having unsaved changes; it is attached to
			// each editor listed below.
			var changedHandler = "function() { " + this.JavaScriptObjectName() + ".markAsUnsavedChanges(); }";

			Minutes.ClientValueChangedEvent = changedHandler;
			NDays.ClientValueChangedEvent = changedHandler;
			NWeeks.ClientValueChangedEvent = changedHandler;
			Day.ClientValueChangedEvent = changedHandler;
			DayOfNMonths.ClientValueChangedEvent = changedHandler;
			NMonths.ClientValueChangedEvent = changedHandler;
			DayOfMonth.ClientValueChangedEvent = changedHandler;
			Occurrences.ClientValueChangedEvent = changedHandler;
			EndDate.ClientSideEvents.DateChanged = changedHandler;
			StartDate.ClientSideEvents.DateChanged = changedHandler;

			// The lists must be filled before PopulateControlValues runs, because that method
			// selects values inside them.
			SetUpDateFormats();
			PopulateSelectionControls();
			PopulateControlValues();
		}

		public override void UpdateResource()
		{
			// GetZoneOrNull gives null for an id that the time zone database does not know.
			ResourceInstance.TimeZone = DateTimeZoneProviders.Tzdb.GetZoneOrNull(TimeZone.SelectedValue);
			var isPm = AmPm.SelectedValue == _pm;
			// Converts the 12-hour entry, e.g. 3 with P.M. gives 15, and 12 with A.M. gives 0.
			var hours24Value = Get24HoursValue(Hours.IntValue, isPm);

			ResourceInstance.StartDateTime = new LocalDateTime(StartDate.Date.Year, StartDate.Date.Month,
				StartDate.Date.Day, hours24Value, Minutes.IntValue);
			// EndDate starts as the start date; only the end-by-date branch below replaces it.
			ResourceInstance.EndDate = new LocalDate(StartDate.Date.Year, StartDate.Date.Month, StartDate.Date.Day);

			// If none of the three range buttons is checked, RecurrenceRange and OccurrenceCount
			// keep their previous values.
			if (NoEndDate.Checked)
			{
				ResourceInstance.RecurrenceRange = RecurrenceRange.NoEndDate;
			}
			else if (OccurrenceCount.Checked)
			{
				ResourceInstance.RecurrenceRange = RecurrenceRange.OccurrenceCount;
				ResourceInstance.OccurrenceCount = Occurrences.IntValue;
			}
			else if (EndByDate.Checked)
			{
				ResourceInstance.RecurrenceRange = RecurrenceRange.EndByDate;
				ResourceInstance.EndDate = new LocalDate(EndDate.Date.Year, EndDate.Date.Month, EndDate.Date.Day);
			}

			ResourceInstance.RecurrenceEvent = GetRecurrenceEvent();
		}

		internal override void PopulateControlValues()
		{
			var startDate = ResourceInstance.StartDateTime;
			var endDate = ResourceInstance.EndDate;

			TimeZone.SelectedValue = ResourceInstance.TimeZone.Id;
			// For a stored hour of 0 to 11, A.M. is selected; for 12 to 23, P.M. is selected.
			var isPm = startDate.Hour >= 12;

			Hours.InitialValue = ScheduledEvent.Get12HoursValue(startDate.Hour);
			Minutes.InitialValue = startDate.Minute;
			AmPm.SelectedValue = isPm ? _pm : _am;

			// A default (unset) start falls back to the current instant in the event's own time
			// zone, so a new event opens on today's date.
			StartDate.Date = startDate != default
				? startDate.ToDateTimeUnspecified()
				: SystemClock.Instance.GetCurrentInstant().InZone(ResourceInstance.TimeZone).ToDateTimeUnspecified();

			// Clears all three range buttons first so that only the stored range ends up checked;
			// an unrecognised range leaves none checked.
			NoEndDate.Checked = false;
			OccurrenceCount.Checked = false;
			EndByDate.Checked = false;

			switch (ResourceInstance.RecurrenceRange)
			{
				case RecurrenceRange.NoEndDate:
					NoEndDate.Checked = true;
					break;
				case RecurrenceRange.OccurrenceCount:
					OccurrenceCount.Checked = true;
					Occurrences.InitialValue = ResourceInstance.OccurrenceCount;
					break;
				case RecurrenceRange.EndByDate:
					EndByDate.Checked = true;
					EndDate.Date = endDate != default
						? endDate.ToDateTimeUnspecified()
						: SystemClock.Instance.GetCurrentInstant().InZone(ResourceInstance.TimeZone)
							.ToDateTimeUnspecified();
					break;
			}

			SetRecurrenceEvent();
		}

		/// <summary>
		/// Builds the recurrence object from whichever pattern section is selected; it returns null
		/// when recurrenceType holds none of the four handled values.
		/// </summary>
		private RecurrenceEvent GetRecurrenceEvent()
		{
			RecurrenceEvent recurrenceEvent = null;

			switch (recurrenceType.SelectedValue)
			{
				case "daily":
					recurrenceEvent = new DailyRecurrenceEvent(EveryWeekday.Checked, NDays.IntValue);
					break;
				case "weekly":
					// The checked days are OR-ed into one Weekdays flag set.
					var weekdays = GetWeekdaysValue(DaysOfWeek);
					recurrenceEvent = new WeeklyRecurrenceEvent(NWeeks.IntValue, weekdays);
					break;
				case "monthly":
					if (NDayNMonths.Checked)
					{
						recurrenceEvent = new NDayNMonthlyRecurrenceEvent(Day.IntValue, DayOfNMonths.IntValue);
					}
					else
					{
						// MonthlyOnWeek and MonthlyWeekdays hold enum names, so Enum.Parse reads
						// them by name.
						var weekOfMonth = (WeekOfMonth) Enum.Parse(typeof(WeekOfMonth), MonthlyOnWeek.SelectedValue);
						recurrenceEvent = new WeeklyMonthlyRecurrenceEvent(
							(Weekdays) Enum.Parse(typeof(Weekdays), MonthlyWeekdays.SelectedValue), weekOfMonth,
							NMonths.IntValue);
					}

					break;
				case "yearly":
					if (YearlyOnDate.Checked)
					{
						// Month items store a numeric string, which Enum.Parse accepts;
						// GetHashCode then turns the parsed Month back into the int the event
						// constructor takes.
						var month = Enum.Parse(typeof(Month), YearlyOnMonth.SelectedValue).GetHashCode();
						recurrenceEvent = new DatedYearlyRecurrenceEvent(DayOfMonth.IntValue, month);
					}
					else
					{
						var weekOfMonth = (WeekOfMonth) Enum.Parse(typeof(WeekOfMonth), YearlyOnWeek.SelectedValue);
						var weekday = (Weekdays) Enum.Parse(typeof(Weekdays), YearlyWeekdays.SelectedValue);
						var month = Enum.Parse(typeof(Month), YearlyOnTheMonth.SelectedValue).GetHashCode();
						recurrenceEvent = new WeeklyYearlyRecurrenceEvent(weekday, weekOfMonth, month);
					}

					break;
			}

			return recurrenceEvent;
		}

		/// <summary>
		/// Selects the matching pattern section and its sub-option from
		/// ResourceInstance.RecurrenceEvent. When the event is null, the controls keep their markup
		/// defaults.
		/// </summary>
		private void SetRecurrenceEvent()
		{
			if (ResourceInstance.RecurrenceEvent != null)
			{
				switch (ResourceInstance.RecurrenceEvent.RecurrenceType)
				{
					case RecurrenceType.Daily:
						recurrenceType.SelectedValue = "daily";
						var dailyRecurrenceEvent = ResourceInstance.RecurrenceEvent as DailyRecurrenceEvent;
						if (dailyRecurrenceEvent.EveryWeekday)
						{
							EveryWeekday.Checked = true;
						}
						else
						{
							EveryWeekday.Checked = false;
							NDays.InitialValue = dailyRecurrenceEvent.EveryNDays;
						}

						// Keeps the two daily radio buttons exclusive. NDays is filled only when
						// the event is not every-weekday.
						EveryNDays.Checked = !EveryWeekday.Checked;
						break;

					case RecurrenceType.Weekly:
						recurrenceType.SelectedValue = "weekly";
						var weeklyRecurrenceEvent = ResourceInstance.RecurrenceEvent as WeeklyRecurrenceEvent;
						NWeeks.InitialValue = weeklyRecurrenceEvent.EveryNWeeks;
						SetWeekdays(DaysOfWeek, weeklyRecurrenceEvent.RecurrenceDays);
						break;

					case RecurrenceType.NDayNMonthly:
						// Both monthly event types share the "monthly" section; the paired radio
						// buttons decide which form is shown.
						recurrenceType.SelectedValue = "monthly";
						var nDayNMonthlyRecurrenceEvent =
							ResourceInstance.RecurrenceEvent as NDayNMonthlyRecurrenceEvent;
						NDayNMonths.Checked = true;
						WeeklyMonthly.Checked = false;
						Day.InitialValue = nDayNMonthlyRecurrenceEvent.DayNumber;
						DayOfNMonths.InitialValue = nDayNMonthlyRecurrenceEvent.MonthPeriodicity;
						break;

					case RecurrenceType.WeeklyMonthly:
						recurrenceType.SelectedValue = "monthly";
						var weeklyMonthlyRecurrenceEvent = ResourceInstance.RecurrenceEvent as WeeklyMonthlyRecurrenceEvent;
						WeeklyMonthly.Checked = true;
						NDayNMonths.Checked = false;
						MonthlyOnWeek.SelectedValue = weeklyMonthlyRecurrenceEvent.WeekOfMonth.ToString();
						MonthlyWeekdays.SelectedValue = weeklyMonthlyRecurrenceEvent.Weekdays.ToString();
						NMonths.InitialValue = weeklyMonthlyRecurrenceEvent.MonthPeriodicity;
						break;

					case RecurrenceType.DatedYearly:
						recurrenceType.SelectedValue = "yearly";
						var datedYearlyRecurrenceEvent = ResourceInstance.RecurrenceEvent as DatedYearlyRecurrenceEvent;
						YearlyOnDate.Checked = true;
						YearlyOnThe.Checked = false;
						DayOfMonth.InitialValue = datedYearlyRecurrenceEvent.Day;
						// The invariant numeric text matches the month item values added in
						// PopulateSelectionControls.
						YearlyOnMonth.SelectedValue =
							datedYearlyRecurrenceEvent.Month.ToString(CultureInfo.InvariantCulture);
						break;

					case RecurrenceType.WeeklyYearly:
						recurrenceType.SelectedValue = "yearly";
						var weeklyYearlyRecurrenceEvent = ResourceInstance.RecurrenceEvent as WeeklyYearlyRecurrenceEvent;
						YearlyOnThe.Checked = true;
						YearlyOnDate.Checked = false;
						YearlyOnWeek.SelectedValue = weeklyYearlyRecurrenceEvent.WeekOfMonth.ToString();
						YearlyWeekdays.SelectedValue = weeklyYearlyRecurrenceEvent.Weekdays.ToString();
						YearlyOnTheMonth.SelectedValue =
							weeklyYearlyRecurrenceEvent.Month.ToString(CultureInfo.InvariantCulture);
						break;
				}
			}
		}

		/// <summary>
		/// Returns 0, which is no days, when nothing is checked. Each checked item's numeric value
		/// is parsed into a Weekdays flag and OR-ed into the result.
		/// </summary>
		private static Weekdays GetWeekdaysValue(CheckBoxList weekdaysCheckList)
		{
			Weekdays result = 0;
			foreach (ListItem item in weekdaysCheckList.Items)
			{
				if (item.Selected)
				{
					result |= (Weekdays) Enum.Parse(typeof(Weekdays), item.Value);
				}
			}

			return result;
		}

		/// <summary>
		/// An item is selected only when all of its bits are in the given set. For example,
		/// Monday|Friday checks just the Monday and Friday boxes.
		/// </summary>
		private static void SetWeekdays(CheckBoxList weekdaysCheckList, Weekdays weekdays)
		{
			foreach (ListItem item in weekdaysCheckList.Items)
			{
				var itemValue = (Weekdays) Enum.Parse(typeof(Weekdays), item.Value);
				item.Selected = (itemValue & weekdays) == itemValue;
			}
		}

		/// <summary>
		/// Each list is cleared before it is filled, so repeated calls do not duplicate items. The
		/// None members of the enums are left out.
		/// </summary>
		private void PopulateSelectionControls()
		{
			TimeZone.Items.Clear();
			// The displayed text is the BCL zone name, but the value is the TZDB id, which
			// UpdateResource passes to GetZoneOrNull.
			_timeZoneProvider.TimeZones.Select(zone => new ListItem
			{
				Text = zone.Bcl.DisplayName,
				Value = zone.Tzdb.Id
			}).ForEach(TimeZone.Items.Add);

			AmPm.Items.Clear();
			AmPm.Items.Add(new ListItem(_am, _am));
			AmPm.Items.Add(new ListItem(_pm, _pm));

			MonthlyWeekdays.Items.Clear();
			YearlyWeekdays.Items.Clear();
			foreach (Weekdays value in Enum.GetValues(typeof(Weekdays)))
			{
				if (value != Weekdays.None)
				{
					// Weekday and week-of-month drop-downs use enum names as values. DaysOfWeek
					// and the month lists use numbers instead.
					MonthlyWeekdays.Items.Add(new ListItem(value.GetLocalized(), value.ToString()));
					YearlyWeekdays.Items.Add(new ListItem(value.GetLocalized(), value.ToString()));
				}
			}

			YearlyOnTheMonth.Items.Clear();
			YearlyOnMonth.Items.Clear();
			foreach (Month value in Enum.GetValues(typeof(Month)))
			{
				if (value != Month.None)
				{
					YearlyOnTheMonth.Items.Add(new ListItem(value.GetLocalized(),
						value.GetHashCode().ToString(CultureInfo.InvariantCulture)));
					YearlyOnMonth.Items.Add(new ListItem(value.GetLocalized(),
						value.GetHashCode().ToString(CultureInfo.InvariantCulture)));
				}
			}

			MonthlyOnWeek.Items.Clear();
			YearlyOnWeek.Items.Clear();
			foreach (WeekOfMonth value in Enum.GetValues(typeof(WeekOfMonth)))
			{
				if (value != WeekOfMonth.None)
				{
					MonthlyOnWeek.Items.Add(new ListItem(value.GetLocalized(), value.ToString()));
					YearlyOnWeek.Items.Add(new ListItem(value.GetLocalized(), value.ToString()));
				}
			}

			DaysOfWeek.Items.Clear();
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Monday));
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Tuesday));
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Wednesday));
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Thursday));
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Friday));
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Saturday));
			DaysOfWeek.Items.Add(CreateWeekdayItem(Weekdays.Sunday));
		}

		/// <summary>
		/// Builds a DaysOfWeek check box whose value is the weekday's numeric text, which
		/// GetWeekdaysValue and SetWeekdays parse. The class attribute styles it.
		/// </summary>
		private static ListItem CreateWeekdayItem(Weekdays weekday) =>
			new ListItem(weekday.GetLocalized(), weekday.GetHashCode().ToString(CultureInfo.InvariantCulture))
			{
				Attributes = {["class"] = "ui-checkbox ui-checkbox-label"}
			};


		/// <summary>
		/// Maps a 12-hour value to 24 hours: 12 P.M. stays 12, other P.M. hours add 12 (7 gives
		/// 19), 12 A.M. becomes 0, and other A.M. hours are unchanged.
		/// </summary>
		private static int Get24HoursValue(int hours12Value, bool pm)
		{
			if (pm)
			{
				if (hours12Value != 12)
				{
					return hours12Value + 12;
				}

				return hours12Value;
			}

			if (hours12Value == 12)
			{
				return 0;
			}

			return hours12Value;
		}

		/// <summary>
		/// Both date editors show and accept the current formatting culture's short date pattern.
		/// </summary>
		private void SetUpDateFormats()
		{
			StartDate.DisplayFormatString = GarmeFen.Core.Cultures.CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
			StartDate.EditFormatString = GarmeFen.Core.Cultures.CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
			EndDate.DisplayFormatString = GarmeFen.Core.Cultures.CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
			EndDate.EditFormatString = GarmeFen.Core.Cultures.CurrentCultures.Formatting.DateTimeFormat.ShortDatePattern;
		}

		/// <summary>
		/// Binds the client-side object to this control's ClientID under the full .NET type name.
		/// </summary>
		protected override ExtractableScriptControlDescriptor ScriptControlDescriptor =>
			new ExtractableScriptControlDescriptor(typeof(ScheduledEventView).FullName, ClientID);

		/// <summary>
		/// Saves the selected TZDB id as the organisation's default time zone setting as soon as
		/// the selection changes.
		/// </summary>
		protected void TimeZone_OnSelectedIndexChanged(object sender, EventArgs e) =>
			_settingsStore.ChangeSettings(w => w.Set(_defaultTimeZone, TimeZone.SelectedValue));
	}
}
