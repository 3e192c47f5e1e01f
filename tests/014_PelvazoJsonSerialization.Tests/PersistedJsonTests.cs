/*
 * Checks round trips through the persisted JSON forms, plain and compressed, on a Schedule that
 * holds the same parent object twice. The shared reference must come back as one object. Enum
 * values are stored by name, and names listed in PreviousEnumValue attributes read back as the
 * current value. JsonComparer must treat documents that differ only in their "$id" numbering as
 * equal.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NodaTime;
using Xunit;

namespace Pelvazo.JsonSerialization.Tests
{
    public enum RefreshMode
    {
        /// <summary>
        /// "Nightly" and "EveryNight" are older names that must still read as Daily.
        /// </summary>
        [PreviousEnumValue("Nightly")] [PreviousEnumValue("EveryNight")] Daily,
        Hourly
    }

    public class Schedule
    {
        public string Name { get; set; }
        public RefreshMode Mode { get; set; }
        public RefreshMode? LastMode { get; set; }
        public LocalDate Start { get; set; }
        public Instant Created { get; set; }
        public decimal Threshold { get; set; }
        /// <summary>
        /// Set in the initializer so the sample's collection initializer can add entries to it.
        /// </summary>
        public Dictionary<string, int> Retries { get; set; } = new Dictionary<string, int>();
        public Schedule Parent { get; set; }
        public Schedule Fallback { get; set; }
    }

    public class PersistedJsonTests
    {
        private static Schedule Sample()
        {
            // Parent and Fallback point at this one instance, so the serializer has to write a
            // reference rather than a second copy.
            var shared = new Schedule { Name = "shared", Mode = RefreshMode.Hourly };
            return new Schedule
            {
                Name = "warehouse",
                Mode = RefreshMode.Daily,
                Start = new LocalDate(2026, 2, 28),
                Created = Instant.FromUtc(2026, 12, 13, 10, 30),
                Threshold = 0.1m,
                Retries = { ["load"] = 3, ["process"] = 1 },
                Parent = shared,
                Fallback = shared
            };
        }

        private static void AssertSame(Schedule expected, Schedule actual)
        {
            Assert.Equal(expected.Name, actual.Name);
            Assert.Equal(expected.Mode, actual.Mode);
            Assert.Equal(expected.Start, actual.Start);
            Assert.Equal(expected.Created, actual.Created);
            Assert.Equal(expected.Threshold, actual.Threshold);
            Assert.Equal(expected.Retries, actual.Retries);
            Assert.Equal("shared", actual.Parent.Name);
            // Reference handling must give back a single object for both properties, not two equal
            // copies.
            Assert.Same(actual.Parent, actual.Fallback);
        }

        [Fact]
        public void A_model_persisted_as_JSON_reads_back_whole()
        {
            var model = Sample();

            var json = model.PelvazoToPersistedJson();
            // Persisted JSON is compact, with no space after the colon, and it stores enums and
            // local dates as strings.
            Assert.Contains("\"Mode\":\"Daily\"", json);
            Assert.Contains("\"Start\":\"2026-02-28\"", json);
            AssertSame(model, json.PelvazoFromPersistedJson<Schedule>());

            AssertSame(model, model.PelvazoToPersistedCompressedJson().PelvazoFromPersistedCompressedJson<Schedule>());
        }

        [Fact]
        public void An_enum_stored_under_a_previous_name_reads_as_its_current_value()
        {
            var json = Sample().PelvazoToPersistedJson();

            // The shared schedule is Hourly, so Replace changes only the Mode value. An unknown
            // name such as "Weekly" fails with JsonSerializationException.
            Assert.Equal(RefreshMode.Daily, json.Replace("\"Daily\"", "\"EveryNight\"").PelvazoFromPersistedJson<Schedule>().Mode);
            Assert.Equal(RefreshMode.Daily, json.Replace("\"Daily\"", "\"Nightly\"").PelvazoFromPersistedJson<Schedule>().Mode);
            Assert.Throws<JsonSerializationException>(() => json.Replace("\"Daily\"", "\"Weekly\"").PelvazoFromPersistedJson<Schedule>());
        }

        [Fact]
        public void A_nullable_enum_stored_under_a_previous_name_reads_as_its_current_value()
        {
            var model = Sample();
            model.LastMode = RefreshMode.Daily;
            var json = model.PelvazoToPersistedJson();

            // Older names also apply when the enum property is nullable.
            Assert.Equal(RefreshMode.Daily, json.Replace("\"Daily\"", "\"Nightly\"").PelvazoFromPersistedJson<Schedule>().LastMode);
        }

        [Fact]
        public void Persisted_JSON_compares_equal_whatever_its_reference_ids()
        {
            var json = Sample().PelvazoToPersistedJson();
            // "$id":"1" must be present, which NotEqual confirms by showing the replacement
            // changed the text.
            var renumbered = json.Replace("\"$id\":\"1\"", "\"$id\":\"7\"");

            Assert.NotEqual(json, renumbered);
            Assert.True(JsonComparer.JsonEqual(json, renumbered));
            Assert.False(JsonComparer.JsonEqual(json, json.Replace("warehouse", "cube")));
            // One null side makes the documents unequal, while two nulls compare equal.
            Assert.False(JsonComparer.JsonEqual(json, null));
            Assert.True(JsonComparer.JsonEqual(null, null));
        }
    }
}
