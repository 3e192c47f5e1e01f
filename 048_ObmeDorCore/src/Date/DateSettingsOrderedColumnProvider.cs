/*
 * Holds an editable list of calendar hierarchies together with cultures and a date format string,
 * and expands them into ordered columns. The output starts with one populator shared by all
 * calendars, followed by each hierarchy's ordered populators built for the first culture with a
 * maximum length of 255. Every result is produced lazily from the current list, so changes made
 * between calls show up in the next enumeration. Cultures must not be empty, because each path
 * calls First() on it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Date.ColumnPopulators;
using ObmeDor.Core.Date.ColumnPopulators.Ordered;
using ObmeDor.Core.Date.Columns.OrderedColumns;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date
{
	public class DateSettingsOrderedColumnProvider : IDateSettingsColumnProvider
	{
		private readonly List<CalendarHierarchy> _calendarHierarchies = new List<CalendarHierarchy>();

		public DateSettingsOrderedColumnProvider(IReadOnlyList<CultureInfo> cultures, [InstantHandle]IEnumerable<CalendarHierarchy> calendarHierarchies, string dateFormatString)
		{
			Cultures = cultures;
			_calendarHierarchies.Init(calendarHierarchies);
			DateFormatString = dateFormatString;
		}

		public IReadOnlyList<CalendarHierarchy> CalendarHierarchies => _calendarHierarchies;

		public IReadOnlyList<CultureInfo> Cultures { get; }

		public string DateFormatString { get; set; }

		public void AddCalendarHierarchy(CalendarHierarchy calendarHierarchy)
		{
			_calendarHierarchies.Add(calendarHierarchy);
		}

		public void InsertCalendarHierarchy(int index, CalendarHierarchy calendarHierarchy)
		{
			_calendarHierarchies.Insert(index, calendarHierarchy);
		}

		public void RemoveCalendarHierarchy(Guid calendarHierarchyId)
		{
			// Removes every hierarchy with this id, so duplicates all go, and it does nothing if
			// none matches.
			_calendarHierarchies.RemoveAll(h => h.Id == calendarHierarchyId);
		}

		public IEnumerable<IColumn> GetColumns()
		{
			return GetAllColumnPopulators().SelectMany(p => p.Columns);
		}

		public IEnumerable<IColumnPopulator> GetAllColumnPopulators()
		{
			// Only the first culture is used, and this shared populator is always emitted, even
			// when there are no hierarchies.
			yield return new CommonOrderedColumnPopulator(Cultures.First(), DateFormatString, "ddd", 255); //Common for all calendars
			foreach (IColumnPopulator populator in CalendarHierarchies.SelectMany(GetColumnPopulators))
			{
				yield return populator;
			}
		}

		public IEnumerable<IColumn> GetCalendarColumns(Guid calendarId)
		{
			// An unknown id gives an empty sequence instead of an error. If ids repeat, only the
			// first matching hierarchy is used.
			CalendarHierarchy hierarchy = CalendarHierarchies.FirstOrDefault(h => h.Id == calendarId);

			if (hierarchy != null)
			{
				return GetColumnPopulators(hierarchy).SelectMany(c => c.Columns);
			}

			return Array.Empty<IColumn>();
		}

		/// <summary>
		/// When includeDateColumn is set, a new date column follows each hierarchy's levels, so two
		/// hierarchies give two date columns in the result.
		/// </summary>
		public IEnumerable<IColumn> LevelColumns(bool includeDateColumn)
		{
			return _calendarHierarchies.SelectMany(h =>
			                                       {
				                                       var orderedColumns = h.OrderedLevelColumns(Cultures.First(), 255);
				                                       IEnumerable<IOrderedColumn> dateColumn = includeDateColumn
					                                                                                ? new[] {new OrderedDateColumn(255)}
					                                                                                : Array.Empty<IOrderedColumn>();

				                                       return orderedColumns.Concat(dateColumn);
			                                       })
			                  .Select(c => c.Column);
		}

		/// <summary>
		/// Each read creates a new date column.
		/// </summary>
		public IColumn DateColumn => new OrderedDateColumn(255).OrderColumn();

		private IEnumerable<IColumnPopulator> GetColumnPopulators(CalendarHierarchy calendarHierarchy)
		{
			return calendarHierarchy.AllOrderedColumnPopulators(Cultures.First(), 255);
		}
	}
}
