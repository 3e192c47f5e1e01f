/*
 * Checks two JSON helpers on small models. JsonClone must copy a private backing field but drop a
 * [JsonIgnore] property. The client JSON pair wraps DateTime and LocalDate values in objects
 * carrying "$type" and "value", and writes DateTime in UTC form. It reads LocalDate either wrapped
 * or as plain text, and resolves "$type" names only for types of this test assembly.
 */
using System;
using Newtonsoft.Json;
using NodaTime;
using Xunit;

namespace Pelvazo.JsonSerialization.Tests
{
    public class Account
    {
        /// <summary>
        /// Balance has no setter, so the clone can report 12.5m only if JsonClone carries this
        /// field across.
        /// </summary>
        private decimal _balance;
        private Account() { }
        public Account(string owner, decimal balance) { Owner = owner; _balance = balance; }
        public string Owner { get; private set; }
        public decimal Balance => _balance;
        [JsonIgnore] public string Note { get; set; }
    }

    public class ClientModel
    {
        public DateTime Due { get; set; }
        public LocalDate? Start { get; set; }
        public string Html { get; set; }
    }

    public class CloneAndClientJsonTests
    {
        [Fact]
        public void A_clone_copies_private_state_but_not_ignored_properties()
        {
            var account = new Account("acme", 12.5m) { Note = "scratch" };

            var clone = account.JsonClone();

            Assert.NotSame(account, clone);
            Assert.Equal("acme", clone.Owner);
            Assert.Equal(12.5m, clone.Balance);
            Assert.Null(clone.Note);
        }

        [Fact]
        public void Client_JSON_marks_dates_as_UTC_typed_values_and_reads_dates_in_either_form()
        {
            // Due is built with no DateTimeKind, yet the expected text keeps the hour unchanged
            // and ends in Z.
            var json = new ClientModel { Due = new DateTime(2026, 12, 13, 10, 0, 0), Start = new LocalDate(2026, 1, 2), Html = "<b>" }.PelvazoToClientJson();

            Assert.Contains("\"$type\": \"System.DateTime\"", json);
            Assert.Contains("\"value\": \"2026-12-13T10:00:00.0000000Z\"", json);
            Assert.Contains("\"value\": \"2026-01-02\"", json);
            Assert.DoesNotContain("<b>", json);

            Assert.Equal(new LocalDate(2026, 1, 2), "{\"Start\":{\"$type\":\"LocalDate\",\"value\":\"2026-01-02\"}}".PelvazoFromClientJson<ClientModel>().Start);
            Assert.Equal(new LocalDate(2026, 1, 3), "{\"Start\":\"2026-01-03\"}".PelvazoFromClientJson<ClientModel>().Start);
            Assert.Null("{\"Start\":null}".PelvazoFromClientJson<ClientModel>().Start);
        }

        [Fact]
        public void Client_JSON_reads_the_suites_own_types_by_name_and_refuses_other_named_types()
        {
            // The "$type" names a type of this test assembly, so reading into object yields a
            // ClientModel. The System.Version name is refused with JsonSerializationException.
            Assert.IsType<ClientModel>("{\"$type\":\"Pelvazo.JsonSerialization.Tests.ClientModel, 014_PelvazoJsonSerialization.Tests\",\"Html\":\"x\"}".PelvazoFromClientJson<object>());

            Assert.Throws<JsonSerializationException>(() => "{\"$type\":\"System.Version, mscorlib\"}".PelvazoFromClientJson<object>());
        }
    }
}
