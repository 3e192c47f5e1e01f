/*
 * Browser feature flags; All equals Upload combined with ContentEditable.
 */
using System;

namespace GarmeFen.Portal.Helpers.Compatibility;

[Flags]
public enum BrowserFeatures
{
    Minimal = 0b0,
    All = 0b11,
    Upload = 0b01,
    ContentEditable = 0b10
}
