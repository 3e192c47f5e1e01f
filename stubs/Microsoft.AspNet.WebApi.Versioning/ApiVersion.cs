// Stand-in for ASP.NET Web API versioning (Microsoft.Web.Http), which isn't served: an API version made of a
// major and a minor number, ordered and compared by them, written "major.minor" (e.g. "2.0").
using System;

namespace Microsoft.Web.Http
{
    /// <summary>
    /// Only the major and minor numbers are kept here. The library's ApiVersion also carries an
    /// optional group version and status, which take part in its equality, ordering and text form.
    /// </summary>
    public class ApiVersion : IEquatable<ApiVersion>, IComparable<ApiVersion>
    {
        public ApiVersion(int majorVersion, int minorVersion)
        {
            if (majorVersion < 0) throw new ArgumentOutOfRangeException(nameof(majorVersion));
            if (minorVersion < 0) throw new ArgumentOutOfRangeException(nameof(minorVersion));
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
        }

        public int? MajorVersion { get; }
        public int? MinorVersion { get; }

        public bool Equals(ApiVersion other) => other is not null && MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion;
        public override bool Equals(object obj) => Equals(obj as ApiVersion);
        public override int GetHashCode() => (MajorVersion ?? 0) * 397 ^ (MinorVersion ?? 0);

        public int CompareTo(ApiVersion other)
        {
            if (other is null) return 1;
            var major = Nullable.Compare(MajorVersion, other.MajorVersion);
            return major != 0 ? major : Nullable.Compare(MinorVersion, other.MinorVersion);
        }

        public static bool operator ==(ApiVersion left, ApiVersion right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(ApiVersion left, ApiVersion right) => !(left == right);
        public static bool operator <(ApiVersion left, ApiVersion right) => left is null ? right is not null : left.CompareTo(right) < 0;
        public static bool operator >(ApiVersion left, ApiVersion right) => right < left;

        public override string ToString() => $"{MajorVersion}.{MinorVersion}";
    }
}
