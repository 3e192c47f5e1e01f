/*
 * Builds the date table's column set from a fixed list of cultures, a date format string and an
 * ordered, editable list of calendar hierarchies. Columns are never stored: each call asks the
 * populators for them, and the populators are produced lazily. Attribute populators come first and
 * caption populators after them. Each group starts with one common populator and then adds each
 * hierarchy's own, in list order. The hierarchy list is the only mutable state, so add, insert and
 * remove calls change what later column queries return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Date.Captions.Populators;
using ObmeDor.Core.Date.ColumnPopulators;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date
{
    /// <inheritdoc />
    public class DateSettingsCaptionedColumnProvider : IDateSettingsColumnProvider
    {
        /// <summary>
        /// The hierarchies are read into the internal list while the object is built, so the
        /// caller's sequence is not kept.
        /// </summary>
        public DateSettingsCaptionedColumnProvider(IReadOnlyList<CultureInfo> cultures, string dateFormatString, [InstantHandle] IEnumerable<CalendarHierarchy> calendarHierarchies)
        {
            Cultures = cultures;
            DateFormatString = dateFormatString;
            _calendarHierarchies.Init(calendarHierarchies);
        }

        public DateSettingsCaptionedColumnProvider(IReadOnlyList<CultureInfo> cultures, IEnumerable<CalendarHierarchy> calendarHierarchies)
        {
            Cultures = cultures;
            _calendarHierarchies.Init(calendarHierarchies);
            // Defaults to a two-digit day, abbreviated month name and four-digit year. The format
            // can be changed later through the property setter.
            DateFormatString = "dd MMM yyyy";
        }

        /// <summary>
        /// Exposes the live internal list as read-only, so the add, insert and remove methods show
        /// up here right away.
        /// </summary>
        public IReadOnlyList<CalendarHierarchy> CalendarHierarchies => _calendarHierarchies;

        public IReadOnlyList<CultureInfo> Cultures { get; }

        public string DateFormatString { get; set; }

        public void AddCalendarHierarchy(CalendarHierarchy calendarHierarchy)
        {
            _calendarHierarchies.Add(calendarHierarchy);
        }

        /// <summary>
        /// The index must lie between 0 and the current count; otherwise List.Insert throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void InsertCalendarHierarchy(int index, CalendarHierarchy calendarHierarchy)
        {
            _calendarHierarchies.Insert(index, calendarHierarchy);
        }

        /// <summary>
        /// Removes every hierarchy with a matching Id. An unknown Id leaves the list unchanged.
        /// </summary>
        public void RemoveCalendarHierarchy(Guid calendarHierarchyId)
        {
            _calendarHierarchies.RemoveAll(h => h.Id == calendarHierarchyId);
        }

        /// <summary>
        /// Columns come out in populator order and are built afresh each time the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<IColumn> GetColumns()
        {
            return GetAllColumnPopulators().SelectMany(p => p.Columns);
        }

        /// <summary>
        /// With no hierarchies this yields just two populators, the common attribute one and the
        /// common caption one.
        /// </summary>
        public IEnumerable<IColumnPopulator> GetAllColumnPopulators()
        {
            foreach(var populator in GetAllAttributePopulators())
            {
                yield return populator;
            }

            foreach (var populator in GetAllCaptionPopulators())
            {
                yield return populator;
            }
        }

        private IEnumerable<IColumnPopulator> GetAllAttributePopulators()
        {
            // The common attribute populator always comes first, ahead of any hierarchy's
            // populators.
            yield return new CommonColumnPopulator();
            foreach(var populator in CalendarHierarchies.SelectMany(GetAttributePopulators))
            {
                yield return populator;
            }
        }

        private static IEnumerable<IColumnPopulator> GetAttributePopulators(CalendarHierarchy calendarHierarchy)
        {
            return calendarHierarchy.ColumnPopulators;
        }

        internal IEnumerable<IColumnPopulator> GetAllCaptionPopulators()
        {
            // Uses the current DateFormatString plus the custom "ddd" day-name pattern. The same
            // 255 is also passed to each hierarchy's caption populators.
            yield return new CommonCaptionPopulator(DateFormatString, "ddd", Cultures, 255);
            foreach(var populator in CalendarHierarchies.SelectMany(GetCaptionPopulators))
            {
                yield return populator;
            }
        }

        private IEnumerable<IColumnPopulator> GetCaptionPopulators(CalendarHierarchy calendarHierarchy)
        {
            return calendarHierarchy.CaptionPopulators(Cultures, 255);
        }

        /// <summary>
        /// Only the first hierarchy with this Id is used. The common populators are left out, so
        /// the result holds that calendar's columns only.
        /// </summary>
        public IEnumerable<IColumn> GetCalendarColumns(Guid calendarId)
        {
            var calendarHierarchy = CalendarHierarchies.FirstOrDefault(h => h.Id == calendarId);
            if (calendarHierarchy == null)
            {
                return Array.Empty<IColumn>();
            }

            return GetCalendarColumnPopulators(calendarHierarchy).SelectMany(c => c.Columns);
        }

        public IEnumerable<IColumn> LevelColumns(bool includeDateColumn)
        {
            // Each hierarchy contributes its captioned level columns, followed by a new date
            // column when includeDateColumn is true. With two hierarchies, the date column
            // therefore appears twice.
            return _calendarHierarchies.SelectMany(h => h.CaptionedLevelColumns.Concat(includeDateColumn ? new ICaptionedColumn[] { new CaptionedDateColumn() } : Array.Empty<ICaptionedColumn>())).Select(c => c.Column);
        }

        /// <summary>
        /// Builds a new CaptionedDateColumn on every read.
        /// </summary>
        public IColumn DateColumn => new CaptionedDateColumn().Column;

        private IEnumerable<IColumnPopulator> GetCalendarColumnPopulators(CalendarHierarchy calendarHierarchy)
        {
            foreach (var populator in GetAttributePopulators(calendarHierarchy))
            {
                yield return populator;
            }

            foreach (var captionPopulator in GetCaptionPopulators(calendarHierarchy))
            {
                yield return captionPopulator;
            }
        }

        private readonly List<CalendarHierarchy> _calendarHierarchies = new List<CalendarHierarchy>();
    }
}
