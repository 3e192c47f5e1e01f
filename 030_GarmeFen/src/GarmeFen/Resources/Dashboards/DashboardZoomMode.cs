/*
 * Dashboard zoom mode, with FixedSize as the zero value. Like DashboardSizeMode, its localizable
 * text comes from DashboardResourceText.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace GarmeFen.Resources.Dashboards
{
    [Serializable]
    [LocalizableEnum(typeof(DashboardResourceText))]
    [TypeScriptEnum("Pelvazo.Dashboards")]
    public enum DashboardZoomMode
    {
        FixedSize,
        ScaleToFit
    }
}
