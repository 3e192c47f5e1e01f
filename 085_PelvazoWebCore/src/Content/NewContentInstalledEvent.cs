/*
 * Client event carrying the id of a newly installed content version; ContentInstaller broadcasts
 * it after each install.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Content
{
    [UsedInTypeScript]
    public class NewContentInstalledEvent : IClientEvent
    {
        public NewContentInstalledEvent(Guid contentVersionId)
        {
            ContentVersionId = contentVersionId;
        }

        public Guid ContentVersionId { get; private set; }
    }
}
