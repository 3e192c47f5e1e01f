/*
 * Flags: Recipient | Failed combines to 1 + 8 = 9; bits 1 and 2 have no member.
 */
using System;
using Pelvazo.Localization;

namespace GarmeFen.Core.Publications
{
    [Flags]
    [LocalizableEnum(typeof(PublicationText))]
    public enum PublicationStatus
    {
        None = 0,
        Recipient = 1 << 0,
        Failed = 1 << 3,
        TimedOut = 1 << 4,
    }
}
