/*
 * Exposes a time zone's id and display name as two read-only strings.
 */
using System;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class TimeZoneViewModel
    {
        // ReSharper disable once UnusedMemberInSuper.Global -- properties used in JavaScript
        public TimeZoneViewModel(TimeZoneInfo timeZoneInfo)
        {
            Id = timeZoneInfo.Id;
            DisplayName = timeZoneInfo.DisplayName;
        }

        /// <summary>
        /// The id comes from the NodaTime zone and the display name from the .NET zone, so the two
        /// can follow different naming schemes; the first constructor takes both from TimeZoneInfo.
        /// </summary>
        public TimeZoneViewModel(TimeZoneInfo bclZone, NodaTime.DateTimeZone tzdbZone)
        {
            Id = tzdbZone.Id;
            DisplayName = bclZone.DisplayName;
        }

        public string Id { get; }
        public string DisplayName { get; }
    }
}
