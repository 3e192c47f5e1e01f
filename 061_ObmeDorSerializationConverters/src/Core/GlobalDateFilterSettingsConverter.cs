/*
 * Converts the global date filter settings, mapping NodaTime LocalDate values to nullable DateTime
 * for serialization and back. It needs no other converters. The two private helpers carry a
 * missing date through as null in both directions.
 */
using System;
using Autofac.AttributeExtensions;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(IGlobalDateFilterSettingsConverter) })]
    public class GlobalDateFilterSettingsConverter :
        ReferenceTypeConverter<
            GlobalDateFilterSettings, 
            SGlobalDateFilterSettings>,
        
        IGlobalDateFilterSettingsConverter
    {
        protected override SGlobalDateFilterSettings ToSerializationModelWhenNotNull(GlobalDateFilterSettings domainModel)
        {
            return new SGlobalDateFilterSettings
            {
                Enabled = domainModel.Enabled,
                StartDate = ConvertToDateTime(domainModel.StartDate),
                EndDate = ConvertToDateTime(domainModel.EndDate)
            };
        }

        protected override GlobalDateFilterSettings ToDomainModelWhenNotNull(SGlobalDateFilterSettings serialization)
        {
            return new GlobalDateFilterSettings
            {
                Enabled = serialization.Enabled,
                StartDate = ConvertToLocalDate(serialization.StartDate),
                EndDate = ConvertToLocalDate(serialization.EndDate)
            };
        }



        // The result is midnight of the same calendar day with an unspecified kind. DateTime only
        // covers years 1 to 9999, so a LocalDate outside that range makes the constructor throw
        // ArgumentOutOfRangeException.
        private static DateTime? ConvertToDateTime(LocalDate? localDate)
        {
            if( localDate == null)
                return null;
            var date = localDate.Value;
            return new DateTime(date.Year, date.Month, date.Day);
        }

        // Time of day and kind are dropped: a value at 14:30 becomes a LocalDate for that same
        // day.
        private static LocalDate? ConvertToLocalDate(DateTime? dateTime)
        {
            if(dateTime == null)
                return null;

            var date = dateTime.Value;
            return new LocalDate(date.Year, date.Month, date.Day);
        }
    }
}
