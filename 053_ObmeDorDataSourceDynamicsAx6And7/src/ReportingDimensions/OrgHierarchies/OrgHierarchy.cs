/*
 * Holds the domain model of an org hierarchy: its code, name and organization type. The code is a
 * long wrapper that round-trips through a culture-independent decimal string.
 */
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchy
    {
        public DynamicsAxOrgHierarchy(OrgHierarchyCode code, string name, OrganizationType organizationType)
        {
            Code = code;
            Name = name;
            OrganizationType = organizationType;
        }

        public OrgHierarchyCode Code { get; }

        public string Name { get; }

        public OrganizationType OrganizationType { get; }
    }

    public class OrgHierarchyCode : TypedLong
    {
        public OrgHierarchyCode(long recId) : base(recId)
        {
        }

        /// <summary>
        /// Invariant culture keeps the text free of locale-specific formatting, so the value 42
        /// always encodes as "42".
        /// </summary>
        public string Encode()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// long.Parse throws FormatException for non-numeric text, OverflowException outside the
        /// long range, and ArgumentNullException for null. Decode(code.Encode()) gives back the
        /// same value.
        /// </summary>
        public static OrgHierarchyCode Decode(string encoded)
        {
            return new OrgHierarchyCode(long.Parse(encoded, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
