/*
 * Tells whether a host name or address means the local machine, accepting ".", "localhost" or a
 * loopback IP address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    [SingleInstance(As = new[] { typeof(ILoopbackNameChecker) })]
    public class LoopbackNameChecker : ILoopbackNameChecker
    {
        private static readonly HashSet<string> LoopbackNames = new HashSet<string>
        {
            ".", "localhost"
        };

        public bool IsLookback(string hostNameOrAddress)
        {
            try
            {
                hostNameOrAddress = hostNameOrAddress?.Split('\\').FirstOrDefault();

                if (hostNameOrAddress.IsNullOrEmpty())
                {
                    return false;
                }

                if (LoopbackNames.Contains(hostNameOrAddress.Trim(), StringComparer.InvariantCultureIgnoreCase))
                {
                    return true;
                }

                // A name that is neither in the set nor an IP address, such as "dbhost", makes
                // Parse throw, and the catch turns that into false.
                return IPAddress.IsLoopback(IPAddress.Parse(hostNameOrAddress));
            }
            catch
            {
                return false;
            }
        }
    }
}
