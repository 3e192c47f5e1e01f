/*
 * Defines a serializable resource that stores a gauge type, a default theme and a gauge layout
 * kept as a serialized string. The static members look up the gauge styles the current user can
 * see and give fixed Guids for the built-in radial, linear and numeric styles.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Themes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Persistence.SearchFilters;

namespace GarmeFen.Resources.Kpis
{
    using Gauges;

    [Serializable]
    [ResourceTypeInfo(typeof(GaugeStyleTypeInfo))]
    public class GaugeStyle : Resource
    {
        private const string GaugeStyleTypeName = "GaugeStyle";

        public GaugeStyle()
        {
        }

        public GaugeStyle(string name) : base(name)
        {
        }

        public GaugeType Style
        {
            get;
            set;
        }

        public Theme DefaultTheme
        {
            get;
            set;
        }

        public string SerializedGaugeLayout
        {
            get;
            set;
        }

    /// <summary>
    /// Each read runs a new search for GaugeStyle resources, scoped to the current user and to the
    /// current organization's id, or null when there is no current organization.
    /// </summary>
    public static IEnumerable<ResourceProperties> AvailableGaugeStyles
    {
      get
      {
        return SecureResourceService.Static.SearchAllResourceProperties
          (
            Organization.Current?.TypedId,
            User.CurrentUser,
            new CachedResourceTypeFilter<GaugeStyle>()
          );
      }
    }

        public static readonly Guid DefaultRadialGauge = new Guid("4aa865cf-c950-4112-8625-ebd5ea0758fc");
        public static readonly Guid DefaultLinearGauge = new Guid("7fda0dcc-93b6-4227-b349-862bf5686e89");
        public static readonly Guid DefaultNumericGauge = new Guid("47B6D9F2-A00E-4b6d-897F-3BEDBB578D93");
        /// <summary>
        /// Shares the radial Guid, so the radial style is the overall default.
        /// </summary>
        public static readonly Guid DefaultGaugeStyle = DefaultRadialGauge;
    }
}
