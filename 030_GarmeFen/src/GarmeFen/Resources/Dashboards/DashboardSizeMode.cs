/*
 * Dashboard sizing mode, with FitToScreen as the zero value; its localizable text comes from
 * DashboardResourceText.
 */
using System;
using Pelvazo.Localization;

namespace GarmeFen.Resources.Dashboards
{
    [Serializable]
    [LocalizableEnum(typeof(DashboardResourceText))]
    public enum DashboardSizeMode
    {
        FitToScreen,
        FixedSize
    }
}
