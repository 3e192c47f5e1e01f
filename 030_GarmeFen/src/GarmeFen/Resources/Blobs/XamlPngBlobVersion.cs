/*
 * Names the XamlPngBlob schema versions as System.Version values 2.0, 3.0 and 4.0, which the type
 * info and upgrader compare by ordinary Version ordering.
 */
using System;

namespace GarmeFen.Resources.Blobs
{
    public class XamlPngBlobVersion
    {
        public static readonly Version V2016P1R02 = new Version(2, 0);
        public static readonly Version V2016P1R03 = new Version(3, 0);
        public static readonly Version V2017P1R04 = new Version(4, 0);
    }
}
