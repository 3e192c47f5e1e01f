/*
 * Builds serializable display rows for a recipient's publications from pairs of resource GUID and
 * count. Each GUID is looked up through the static insecure resource service. A deleted resource
 * gives a row with only the ID, the count and a "publication deleted" label.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Controls.Settings
{
    [Serializable]
    public class RecipientPublicationViewItem
    {
        public string Id { get; set; }

        public string Publication { get; set; }

        public string FolderPath { get; set; }

        public string Count { get; set; }

        public string ModifiedBy { get; set; }

        /// <summary>
        /// The method is a lazy iterator, so each lookup runs only as the caller enumerates.
        /// Enumerating twice repeats every lookup. Counts are turned into strings, so 3 becomes
        /// "3".
        /// </summary>
        public static IEnumerable<RecipientPublicationViewItem> GetItems(
            IEnumerable<KeyValuePair<Guid, int>> publications)
        {
            foreach (var idCount in publications)
            {
                var resource = ((IResourcePropertiesProvider)InsecureResourceService.Static).GetResourceProperties(idCount.Key);

                if (resource == null)
                {
                    yield return new RecipientPublicationViewItem
                    {
                        Id = idCount.Key.ToString(),
                        Count = idCount.Value.ToString(),
                        Publication = SettingsText.Message_PublicationDeleted,
                    };
                    continue;
                }

                yield return new RecipientPublicationViewItem
                    {
                        Id = idCount.Key.ToString(),
                        Count = idCount.Value.ToString(),
                        Publication = resource.Name.Value,
                        FolderPath = resource.FolderPath,
                        ModifiedBy = ((SecurityPrincipal)resource.ModifiedBy).Name,
                    };
            }
        }
    }
}
