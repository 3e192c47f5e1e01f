/*
 * Immutable record of a key, a value and a secure flag, produced by setting writers, with value
 * equality over all three fields.
 */
using System;

namespace GarmeFen.Core.Settings.New
{
    public sealed class Setting
    {
        public Setting(string key, string value, bool isSecure)
        {
            this.Key = key;
            this.Value = value;
            Secure = isSecure;
        }

        public string Key { get; }
        public string Value { get; }
        public bool Secure { get; }

        public override bool Equals(object obj)
        {
            var other = obj as Setting;
            return other != null && Equals(other);
        }

        private bool Equals(Setting other)
        {
            // string.Equals compares ordinally and treats two null keys or two null values as
            // equal.
            return string.Equals(Key, other.Key)
                && string.Equals(Value, other.Value)
                && Secure == other.Secure;
        }

        public override int GetHashCode()
        {
            // Combines the three hashes using the multiplier 397. A null key or value contributes
            // 0, which matches how Equals handles nulls.
            return (((Key?.GetHashCode() ?? 0) * 397) ^ (Value?.GetHashCode() ?? 0)) * 397 ^ Secure.GetHashCode();
        }
    }
}
