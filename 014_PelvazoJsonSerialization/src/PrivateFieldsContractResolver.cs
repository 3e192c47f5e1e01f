/*
 * Builds contracts from instance fields instead of properties and renames them to a stable form.
 * Underscores are dropped, and compiler-generated auto-property backing fields take their
 * property's name and ignore setting. Dictionaries are forced into array contracts, as in
 * PersistedJsonContractResolver.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Pelvazo.JsonSerialization
{
    public class PrivateFieldsContractResolver : DefaultContractResolver
    {
        private const BindingFlags InstanceMembers = BindingFlags.NonPublic |
                                                     BindingFlags.Instance |
                                                     BindingFlags.Public;

        private const BindingFlags NonPublicFields = BindingFlags.NonPublic |
                                                     BindingFlags.Instance |
                                                     BindingFlags.SetField |
                                                     BindingFlags.GetField;

        private const string BackingFieldSuffix = "BackingField";

        public PrivateFieldsContractResolver()
        {
            // Backing fields are compiler-generated, so they must be allowed for auto-properties
            // to be picked up. The member search flags are then set by reflection, for either a
            // field or a property of that name. If neither exists, the default flags stay.
            SerializeCompilerGeneratedMembers = true;

            var member = typeof(DefaultContractResolver).GetMember("DefaultMembersSearchFlags", InstanceMembers).FirstOrDefault();

            if (member is FieldInfo fieldInfo)
            {
                fieldInfo.SetValue(this, NonPublicFields);
            }
            else if (member is PropertyInfo propertyInfo)
            {
                propertyInfo.SetValue(this, NonPublicFields);
            }
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);

            // Properties and other non-field members still get a contract but are marked ignored.
            if (member.MemberType != MemberTypes.Field)
            {
                prop.Ignored = true;
            }

            // E.g. "_count" becomes "count", and "<Name>k__BackingField" becomes
            // "<Name>kBackingField", which still passes the backing-field test below.
            prop.PropertyName = prop.PropertyName.Replace("_", "");

            // Marked writable so readonly fields are also filled when reading.
            prop.Writable = true;

            if (IsAutoPropertyBackingField(prop.PropertyName))
            {
                prop.PropertyName = AutoPropertyName(prop.PropertyName);

                var info = GetAutoPropertyInfo(member);
                var autoProperty = base.CreateProperty(info, memberSerialization);

                // The field takes the auto-property's ignore state, so [JsonIgnore] on the
                // property also hides its backing field.
                prop.Ignored = autoProperty.Ignored;
            }

            return prop;
        }

        public override JsonContract ResolveContract(Type type) =>
            typeof(IDictionary).IsAssignableFrom(type) ? CreateArrayContract(type) : base.ResolveContract(type);

        private static bool IsAutoPropertyBackingField(string name)
            => name.StartsWith("<", StringComparison.Ordinal) && name.Contains(BackingFieldSuffix);

        private static PropertyInfo GetAutoPropertyInfo(MemberInfo field)
            => field.DeclaringType.GetProperty(AutoPropertyName(field.Name), InstanceMembers);

        /// <summary>
        /// Takes the text between the leading '&lt;' and the first '&gt;', e.g.
        /// "&lt;Name&gt;k__BackingField" gives "Name".
        /// </summary>
        private static string AutoPropertyName(string name) => name.Substring(1, name.IndexOf('>') - 1);
    }
}
