/*
 * Schema version numbers for blob resource XML. Upgrades move stored data through 1.0, 2.0 and 3.0
 * in that order.
 */
using System;

namespace GarmeFen.Core.Resources.Blobs
{
    public static class BlobResourceVersion
    {
        public static readonly Version V2016P1R01 = new Version(1, 0);
        public static readonly Version V2016P1R02 = new Version(2, 0);
        public static readonly Version V2016P1R03 = new Version(3, 0);
    }
}
