/*
 * Converts date settings to and from SDateSettings. Dates move between NodaTime LocalDate and
 * DateTime through the two private helpers, and calendar hierarchies go through the injected
 * converter. Cultures are stored as their LCIDs, the semantic layer type is converted with
 * ConvertByName, and the remaining fields are copied unchanged.
 */
using NodaTime;
using ObmeDor.Core.Date;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;
using System;
using System.Globalization;
using System.Linq;
using Pelvazo.Text;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IDateSettingsConverter) })]
    public class DateSettingsConverter : ReferenceTypeConverter<DateSettings, SDateSettings>, IDateSettingsConverter
    {
        private ICalendarHierarchyConverter _calendarHierarchyConverter;

        public DateSettingsConverter(ICalendarHierarchyConverter calendarHierarchyConverter)
        {
            _calendarHierarchyConverter = calendarHierarchyConverter;
        }

        protected override SDateSettings ToSerializationModelWhenNotNull(DateSettings domainModel)
        {
            return new SDateSettings()
            {
                FirstDay = ConvertToDateTime(domainModel.FirstDay),
                LastDay = ConvertToDateTime(domainModel.LastDay),
                CalendarHierarchies = domainModel.CalendarHierarchies.Select(h => _calendarHierarchyConverter.ToSerializationModel(h)).ToList(),
                CultureLcids = domainModel.Cultures.Select(c => c.LCID).ToList(),
                LastDayIsRelative = domainModel.LastDayIsRelative,
                LastDayYearOffset = domainModel.LastDayYearOffset,
                DateFormatString = domainModel.DateFormatString,
                SemanticLayerType = domainModel.SemanticLayerType.ConvertByName<SSemanticLayerType>(),
            };
        }

        // Cultures are rebuilt with CultureInfo.GetCultureInfo, which throws
        // CultureNotFoundException for an LCID the system does not know, and are copied into an
        // array at once. The hierarchies stay a deferred Select and are converted when
        // DateSettings enumerates them.
        protected override DateSettings ToDomainModelWhenNotNull(SDateSettings serializationModel)
        {
            return new DateSettings(
                ConvertToLocalDate(serializationModel.FirstDay),
                ConvertToLocalDate(serializationModel.LastDay),
                serializationModel.CalendarHierarchies.Select(h => _calendarHierarchyConverter.ToDomainModel(h)),
                serializationModel.CultureLcids.Select(lcid => CultureInfo.GetCultureInfo(lcid)).ToArray(),
                serializationModel.LastDayIsRelative,
                serializationModel.LastDayYearOffset,
                serializationModel.DateFormatString,
                serializationModel.SemanticLayerType.ConvertByName<SemanticLayerType>());
        }

        // Builds a DateTime at midnight of the same year, month and day, with Kind Unspecified; no
        // time zone is applied.
        private static DateTime ConvertToDateTime(LocalDate localDate)
        {
            return new DateTime(localDate.Year, localDate.Month, localDate.Day);
        }

        // Keeps only year, month and day, so any time of day is dropped: a value at 23:30 comes
        // back as that same calendar day, not the next one.
        private static LocalDate ConvertToLocalDate(DateTime dateTime)
        {
            return new LocalDate(dateTime.Year, dateTime.Month, dateTime.Day);
        }
    }
}
