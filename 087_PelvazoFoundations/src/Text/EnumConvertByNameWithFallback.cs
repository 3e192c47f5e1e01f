using System;

namespace Pelvazo.Text
{
    /// <summary>ConvertByName with a fallback (030's AmoServerDataManager maps the server's edition by name).</summary>
    public static class EnumConvertByNameWithFallback
    {
        /// <summary>The member of <typeparamref name="TEnum"/> named as <paramref name="value"/>, or <paramref name="fallback"/> when there is none.</summary>
        public static TEnum ConvertByName<TEnum>(this Enum value, TEnum fallback) where TEnum : struct
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return Enum.TryParse(value.ToString(), false, out TEnum result) && Enum.IsDefined(typeof(TEnum), result) ? result : fallback;
        }
    }
}
