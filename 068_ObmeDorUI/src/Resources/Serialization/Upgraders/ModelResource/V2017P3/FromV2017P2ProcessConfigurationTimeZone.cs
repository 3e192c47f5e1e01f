/*
 * Upgrades a serialized collection of SProcessConfiguration objects from V2017P2 to V2017P3 by
 * giving each schedule a time zone and rewriting its time strings as NodaTime local times. Upgrade
 * walks the "$values" array and adds TimeZone to each schedule. It then takes the daily path when
 * the schedule's "$type" contains SDailyProcessSchedule, and the interval path otherwise. Both
 * paths strip "$id" markers and convert time fields through UpgradeDateTimeToLocalTime, which uses
 * the NodaTime-configured serializer settings built in the constructor.
 */
using System;
using System.Globalization;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using NodaTime;
using NodaTime.Serialization.JsonNet;
using Newtonsoft.Json;
using NodaTime.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2017P3
{
    public class FromV2017P2ProcessConfigurationTimeZone : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Source of the system default zone stamped onto every schedule; serialization itself uses
        /// the Tzdb-configured settings below.
        /// </summary>
        private IDateTimeZoneProvider _timeZoneProvider;
        private readonly JsonSerializerSettings _jsonSerializerSettings;
        public FromV2017P2ProcessConfigurationTimeZone(IDateTimeZoneProvider timeZoneProvider)
        {
            _timeZoneProvider = timeZoneProvider;
            // The NodaTime converters make DateTimeZone and LocalTime serialize as JSON strings;
            // the quotes are trimmed later so bare text is stored.
            _jsonSerializerSettings = new JsonSerializerSettings().ConfigureForNodaTime(DateTimeZoneProviders.Tzdb);
        }
        public Version FromVersion => ModelResourceVersion.V2017P2;
        public Version ToVersion => ModelResourceVersion.V2017P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            foreach (JsonObject processConfiguration in json.ValueAs<JsonArray>("$values").Values<JsonObject>())
            {
                var schedule = processConfiguration.ValueAs<JsonObject>("Schedule");
                AddTimeZone(schedule);
                // Any schedule whose type name lacks SDailyProcessSchedule is handled as an
                // interval schedule and must then have Start and End strings.
                if (processConfiguration.ValueAs<JsonObject>("Schedule").ValueAs<string>("$type").Contains("SDailyProcessSchedule"))
                {
                    UpgradeDailySchedule(schedule);
                }
                else
                {
                    UpgradeIntervalSchedule(schedule);
                }
            }
        }

        private void AddTimeZone(JsonObject schedule)
        {
            // The stored zone is the default of the machine running the upgrade, serialized to a
            // JSON string with its surrounding quotes trimmed.
            schedule["TimeZone"] = JsonConvert.SerializeObject(_timeZoneProvider.GetSystemDefault(), _jsonSerializerSettings).Trim('"');
        }

        private void UpgradeDailySchedule(JsonObject schedule)
        {
            schedule.Remove("$id");
            schedule.ValueAs<JsonObject>("Days").Remove("$id");
            UpgradeDateTimeToLocalTime(schedule, "Time");
        }

        private void UpgradeIntervalSchedule(JsonObject schedule)
        {
            schedule.Remove("$id");
            UpgradeDateTimeToLocalTime(schedule, "Start");
            UpgradeDateTimeToLocalTime(schedule, "End");
        }

        private void UpgradeDateTimeToLocalTime(JsonObject schedule, string timeKey)
        {
            var iso8601LocalTimePattern = LocalTimePattern.Create("HH:mm:ss", CultureInfo.InvariantCulture);
            // The pattern accepts only hours, minutes and seconds, for example "08:30:00" parses
            // to LocalTime 08:30:00. Value throws when the text does not match, which stops the
            // upgrade.
            LocalTime time = iso8601LocalTimePattern.Parse(schedule.ValueAs<string>(timeKey)).Value;
            schedule[timeKey] = JsonConvert.SerializeObject(time, _jsonSerializerSettings).Trim('"');
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Matches the name from MakeGenericTypeQualifiedName, consistent with Upgrade reading
            // a "$values" array rather than a single configuration.
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SProcessConfiguration.QualifiedType.MakeGenericTypeQualifiedName();
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
