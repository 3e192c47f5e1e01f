/*
 * Creates, reads, updates and lists permalinks by turning store records into Permalink objects.
 * Wrap is the single conversion and maps a missing record to null, so Get and Update return null
 * for an unknown link id. Add writes the record to the store before wrapping that same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// The permalinks of the portal over the permalink store: a new link gets a random 8-character
    /// id (the width of its column), a slug from the resource's name and the current organisation.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPermalinksRepository) })]
    public class PermalinksRepository : IPermalinksRepository
    {
        // These are 32 characters, leaving out l, o, 0 and 1. Because 256 is a multiple of 32,
        // each random byte maps to every character equally often.
        private const string LinkIdCharacters = "abcdefghijkmnpqrstuvwxyz23456789";
        private readonly IPermalinkStore _store;

        public PermalinksRepository(IPermalinkStore store)
        {
            _store = store;
        }

        public Permalink Get(string linkId) => Wrap(_store.Get(linkId));

        public Permalink Add(ResourceProperties resourceProperties, User user,
            bool enableSlicers, bool enableExploration, string runAs = null)
        {
            var record = new PermalinkRecord
            {
                LinkId = NewLinkId(),
                Slug = Slug(resourceProperties.Name?.Value),
                ResourceId = resourceProperties.Id,
                OrganizationId = Organization.CurrentSafe.Id.Value,
                CreatedAt = DateTimeOffset.UtcNow,
                CreatedBy = user.UserId,
                RunAs = runAs,
                SlicersEnabled = enableSlicers,
                ExplorationEnabled = enableExploration
            };
            _store.Set(record);
            return Wrap(record);
        }

        public void Remove(string linkId, User user) => _store.Remove(linkId);

        public Permalink Update(string linkId, string runAsUserId, bool enableSlicers, bool enableExploration, User user)
        {
            var record = _store.Get(linkId);
            if (record == null) return null;
            record.RunAs = runAsUserId;
            record.SlicersEnabled = enableSlicers;
            record.ExplorationEnabled = enableExploration;
            _store.Set(record);
            return Wrap(record);
        }

        public IReadOnlyCollection<Permalink> LinksForResource(ResourceProperties resourceProperties, User user)
            => _store.LinksForResource(resourceProperties.Id).Select(Wrap).ToList();

        private static Permalink Wrap(PermalinkRecord record) => record == null ? null : new Permalink(record);

        private static string NewLinkId()
        {
            // Eight random bytes give eight characters, so there are 32^8 (about 1.1 trillion)
            // possible ids.
            var bytes = new byte[8];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
            // Example: a byte of 200 gives 200 % 32 = 8, which is the character 'i'.
            return new string(bytes.Select(b => LinkIdCharacters[b % LinkIdCharacters.Length]).ToArray());
        }

        private static string Slug(string name)
        {
            // Lower-cases the name, turns every run of characters outside a-z and 0-9 into one
            // hyphen, then trims hyphens at both ends. For example, "Sales Q3 / EMEA Report!"
            // becomes "sales-q3-emea-report". Letters outside ASCII count as separators, so "Café"
            // gives "caf".
            var slug = Regex.Replace((name ?? string.Empty).ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
            // A null name, or one with no ASCII letters or digits, gives the fallback slug "link".
            return slug.Length == 0 ? "link" : slug;
        }
    }
}
