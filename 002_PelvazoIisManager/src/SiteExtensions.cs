/*
 * Site helpers. One finds an application by exact, case-sensitive path through
 * VirtualApplicationPath's string conversion, returning null when none matches. The other reads
 * the site state, mapping any exception to ObjectState.Unknown.
 */
using System;
using System.Linq;
using Microsoft.Web.Administration;
using Pelvazo.IisManager.Models;

namespace Pelvazo.IisManager
{
    public static class SiteExtensions
    {
        public static Application Application(this Site site, VirtualApplicationPath applicationPath)
        {
            return site.Applications.SingleOrDefault(a => a.Path == (string)applicationPath);
        }

        public static ObjectState GetStateSafe(this Site site)
        {
            try
            {
                return site.State;
            }
            catch (Exception)
            {
                return ObjectState.Unknown;
            }
        }
    }
}
