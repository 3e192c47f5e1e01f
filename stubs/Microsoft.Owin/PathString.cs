// Stand-in for Microsoft.Owin's path, query and host values (the package can't be had here), written from the
// callers: escaped path segments, query strings and host names as OWIN carries them.
using System;

namespace Microsoft.Owin
{
    /// <summary>A request path (or path base): empty or starting with '/'.</summary>
    public struct PathString : IEquatable<PathString>
    {
        public static readonly PathString Empty = new PathString(string.Empty);

        public PathString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value[0] != '/')
                throw new ArgumentException("The path must start with '/'", nameof(value));
            Value = value;
        }

        public string Value { get; }
        public bool HasValue => !string.IsNullOrEmpty(Value);

        public string ToUriComponent() => HasValue ? Uri.EscapeUriString(Value) : string.Empty;
        public static PathString FromUriComponent(string uriComponent) => new PathString(Uri.UnescapeDataString(uriComponent ?? ""));
        public static PathString FromUriComponent(Uri uri) => new PathString("/" + uri.GetComponents(UriComponents.Path, UriFormat.Unescaped));

        public bool StartsWithSegments(PathString other) => StartsWithSegments(other, out _);

        public bool StartsWithSegments(PathString other, out PathString remaining)
        {
            var value = Value ?? string.Empty;
            var prefix = other.Value ?? string.Empty;
            if (value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                && (value.Length == prefix.Length || value[prefix.Length] == '/'))
            {
                remaining = new PathString(value.Substring(prefix.Length));
                return true;
            }
            remaining = Empty;
            return false;
        }

        public PathString Add(PathString other) => new PathString((Value ?? "") + other.Value);
        public string Add(QueryString other) => ToUriComponent() + other.ToUriComponent();

        public static PathString operator +(PathString left, PathString right) => left.Add(right);
        public static string operator +(PathString left, QueryString right) => left.Add(right);
        public static string operator +(string left, PathString right) => left + right.ToString();
        public static string operator +(PathString left, string right) => left.ToString() + right;
        public static bool operator ==(PathString left, PathString right) => left.Equals(right);
        public static bool operator !=(PathString left, PathString right) => !left.Equals(right);
        public static implicit operator string(PathString path) => path.ToString();

        public bool Equals(PathString other) => string.Equals(Value ?? "", other.Value ?? "", StringComparison.OrdinalIgnoreCase);
        public bool Equals(PathString other, StringComparison comparisonType) => string.Equals(Value ?? "", other.Value ?? "", comparisonType);
        public override bool Equals(object obj) => obj is PathString p && Equals(p);
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Value ?? "");
        public override string ToString() => ToUriComponent();
    }

    /// <summary>A query string, without the leading '?'.</summary>
    public struct QueryString : IEquatable<QueryString>
    {
        public static readonly QueryString Empty = new QueryString(string.Empty);

        public QueryString(string value) => Value = value;

        public QueryString(string name, string value)
            => Value = Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? "");

        public string Value { get; }
        public bool HasValue => !string.IsNullOrWhiteSpace(Value);

        public string ToUriComponent() => HasValue ? "?" + Value.Replace("#", "%23") : string.Empty;
        /// <summary>
        /// Strips any number of leading '?' in this stub and also accepts text without one.
        /// Microsoft.Owin's FromUriComponent throws ArgumentException when a non-empty component
        /// does not start with '?', and it removes only that first character.
        /// </summary>
        public static QueryString FromUriComponent(string uriComponent)
            => string.IsNullOrEmpty(uriComponent) ? Empty : new QueryString(uriComponent.TrimStart('?'));
        public static QueryString FromUriComponent(Uri uri) => FromUriComponent(uri.Query);

        public bool Equals(QueryString other) => string.Equals(Value, other.Value);
        public override bool Equals(object obj) => obj is QueryString q && Equals(q);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
        public override string ToString() => ToUriComponent();
        public static bool operator ==(QueryString left, QueryString right) => left.Equals(right);
        public static bool operator !=(QueryString left, QueryString right) => !left.Equals(right);
    }

    /// <summary>A host name with an optional port.</summary>
    public struct HostString : IEquatable<HostString>
    {
        public HostString(string value) => Value = value;

        public string Value { get; }
        /// <summary>
        /// Returns the stored text unchanged in this stub. Microsoft.Owin's HostString converts
        /// international host names to their ASCII punycode form and wraps a bare IPv6 address in
        /// brackets, so Host and Uri output can differ between the two.
        /// </summary>
        public string ToUriComponent() => Value ?? string.Empty;
        public static HostString FromUriComponent(string uriComponent) => new HostString(uriComponent);
        public static HostString FromUriComponent(Uri uri) => new HostString(uri.GetComponents(UriComponents.HostAndPort, UriFormat.UriEscaped));

        public bool Equals(HostString other) => string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => obj is HostString h && Equals(h);
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Value ?? "");
        public override string ToString() => ToUriComponent();
        public static bool operator ==(HostString left, HostString right) => left.Equals(right);
        public static bool operator !=(HostString left, HostString right) => !left.Equals(right);
    }
}
