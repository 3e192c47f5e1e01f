using System;

namespace Pelvazo.Text
{
    /// <summary>Conversions between enum values, their names, and values of other enum types of the same names.</summary>
    public static class EnumTypeHelper
    {
        /// <summary>The member of <typeparamref name="TEnum"/> named as <paramref name="value"/>; throws when there is none.</summary>
        public static TEnum ConvertByName<TEnum>(this Enum value) where TEnum : struct
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return ToEnum<TEnum>(value.ToString());
        }

        /// <summary>The member of <typeparamref name="TEnum"/> named as <paramref name="value"/>, or <paramref name="defaultValue"/> when there is none.</summary>
        public static TEnum ConvertByName<TEnum>(this Enum value, TEnum defaultValue) where TEnum : struct
            => value != null && Enum.TryParse(value.ToString(), false, out TEnum result) && IsDefinedOrFlags(result) ? result : defaultValue;

        /// <summary>The member of <typeparamref name="TEnum"/> with the given name (case-sensitive); throws when there is none.</summary>
        public static TEnum ToEnum<TEnum>(string name) where TEnum : struct
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (!typeof(TEnum).IsEnum) throw new ArgumentException($"{typeof(TEnum)} is not an enum type.");
            if (Enum.TryParse(name, false, out TEnum result) && IsDefinedOrFlags(result))
                return result;
            throw new ArgumentException($"'{name}' is not a member of {typeof(TEnum).Name}.", nameof(name));
        }

        /// <summary>The member of <typeparamref name="TEnum"/> with the given name, or the default when there is none.</summary>
        public static TEnum ToEnumOrDefault<TEnum>(string name) where TEnum : struct
            => name != null && Enum.TryParse(name, false, out TEnum result) && IsDefinedOrFlags(result) ? result : default;

        private static bool IsDefinedOrFlags<TEnum>(TEnum value) where TEnum : struct
            => Enum.IsDefined(typeof(TEnum), value) || typeof(TEnum).IsDefined(typeof(FlagsAttribute), false);
    }
}
