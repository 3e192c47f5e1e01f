/*
 * Bit flags choosing root folder kinds; values combine with |, and All sets all four bits, 1|2|4|8
 * = 15.
 */
using System;

namespace GarmeFen.Core.Resources
{
    [Flags]
    public enum IncludeRootFolders
    {
        None = 0,
        Public = 1 << 0,
        Personal = 1 << 1,
        OrganizationPersonal = 1 << 2,
        SystemContent = 1 << 3,
        All = Public | Personal | OrganizationPersonal | SystemContent
    }
}
