using System;
using Newtonsoft.Json;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The name of an icon the client knows (see <see cref="IconNames"/>), e.g. "accountMultiple".
    /// It goes to the client as that plain string, and two instances with the same name are equal.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(IconNameJsonConverter))]
    public sealed class IconName : IEquatable<IconName>
    {
        public IconName(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Equals(IconName other) => other is not null && Name == other.Name;
        public override bool Equals(object obj) => Equals(obj as IconName);
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
        public override string ToString() => Name;

        /// <summary>Where a plain name is wanted (e.g. a menu item's icon), the icon name is its text.</summary>
        public static implicit operator string(IconName iconName) => iconName?.Name;

        private sealed class IconNameJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(IconName);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue(((IconName)value).Name);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.Value is string name ? new IconName(name) : null;
        }
    }
}
