namespace Pelvazo.CubeModel {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using GarmeFen.Core.Security;
    using GarmeFen.Resources.CubeModel;
    using Pelvazo.Collections;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Text;

    /// <summary>
    /// Helper methods for IPelvazoMember objects.
    /// </summary>
    public static class PelvazoMemberExtensions {
        /// <summary>
        /// Returns the parent of the passed in IPelvazoMember object.
        /// </summary>
        /// <param name="member">member to get the parent from</param>
        /// <param name="cubeDef">The cube definition used to look up the parent member if any</param>
        /// <returns>Returns the parent member of the passed in member object</returns>
        public static IPelvazoMember GetParent(this IPelvazoMember member, ICubeDefinition cubeDef) {
            IPelvazoMember parentMember = null;

            // testing if member has a parent
            if (member.ParentUniqueName.IsNotEmpty()) {
                // getting the parent member...
                parentMember = cubeDef.GetMember(member.ParentUniqueName);

                // A parent name that is set but cannot be resolved means the cube definition is
                // inconsistent, so this throws rather than returning null, which is reserved for
                // top-level members.
                if (parentMember == null)
                    throw new InvalidOperationException("Found an orphaned member '" + member.UniqueName + "' in cube definition.");
            }

            return parentMember;
        }

        /// <summary>
        /// Compares the hierarchy unique name ordinally and case-sensitively, so a differently
        /// cased "[measures]" is not treated as a measure.
        /// </summary>
        public static bool IsMeasure(this IPelvazoMember member) {
            return member.Hierarchy == "[Measures]";
        }

        public static SecurityPrincipal GetSecurityPrincipal(this IPelvazoMember member) {
            SecurityPrincipal result = null;

            // The key is tried first; the caption is only used when the key is empty or yields no
            // principal.
            if (GetKey(member).IsNotEmpty())
                result = SecurityPrincipal.FromProvider(GetKey(member));

            if (result == null && member.Caption.IsNotEmpty())
                result = SecurityPrincipal.FromProvider(member.Caption);

            return result;
        }

        public static bool IsEmail(this IPelvazoMember member) {
            // True when either the key or the caption looks like an e-mail address.
            return GetKey(member).IsEmailAddress() || member.Caption.IsEmailAddress();
        }

        public static string GetEmail(this IPelvazoMember member) {
            // Prefers the key; falls back to the caption even when the caption is not an e-mail
            // address, so check IsEmail first.
            return GetKey(member).IsEmailAddress() ? GetKey(member) : member.Caption;
        }

        public static IEnumerable<MemberPropertyValue> UserDefinedPropertyValues(this IPelvazoMember member, ICubeDefinition cubeDefinition) {
            // The level lookup may return null; properties are then still yielded, only without
            // their property metadata.
            IPelvazoLevel memberLevel = cubeDefinition.GetLevel(member.Hierarchy, member.LNum);
            foreach (KeyValuePair<string, string> keyValuePair in member.UserDefinedProperties()) {
                if (memberLevel != null) {
                    // A property known to the cube definition for this level is returned with its
                    // metadata, otherwise it is returned by name alone.
                    IPelvazoMemberProperty memberProperty = cubeDefinition.GetMemberProperty(memberLevel.UniqueName, keyValuePair.Key);
                    if (memberProperty != null) {
                        yield return new MemberPropertyValue(memberProperty, keyValuePair.Value);
                        continue;
                    }
                }

                yield return new MemberPropertyValue(keyValuePair.Key, keyValuePair.Value);
            }
        }

        /// <summary>
        /// Returns the member's key if assigned - otherwise null
        /// </summary>
        public static string GetKey(this IPelvazoMember member) {
            // Returns null when the member has no "Key" property.
            return member.Properties.Get<string, string>(KeyProperty);
        }

        /// <summary>
        /// Returns user defined member properties (all properties except system properties)
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> UserDefinedProperties(this IPelvazoMember member) {
            // Excludes system properties, numbered key properties such as "KEY0" and "...@TYPE"
            // entries, and orders the rest by name so the result is stable.
            return member.Properties.Where(p => !SystemMemberPropertiesHelper.IsSystemPropertyName(p.Key) && !IsKeyProperty(p.Key) && !IsPropertyTypeProperty(p.Key)).OrderBy(p => p.Key);
        }

        private static bool IsPropertyTypeProperty(string propertyName) {
            return propertyName.EndsWith("@TYPE", StringComparison.Ordinal);
        }

        private static bool IsKeyProperty(string propertyName) {
            return _keyPattern.IsMatch(propertyName);
        }

        private const string KeyProperty = "Key";
        /// <summary>
        /// Unanchored, so any name containing "KEY" followed by digits matches, for example "KEY1"
        /// or "XKEY23"; the match is case-sensitive, so "Key" itself is not excluded here.
        /// </summary>
        private static readonly Regex _keyPattern = new Regex(@"KEY\d+", RegexOptions.Compiled | RegexOptions.CultureInvariant);
    }
}
