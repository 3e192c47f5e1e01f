using System;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class MemberInfoExtensions
    {
        /// <summary>
        /// Whether the member carries the attribute; inherited ones count unless inherit is false.
        /// </summary>
        public static bool HasCustomAttribute<TAttribute>(this MemberInfo member, bool inherit = true)
            where TAttribute : Attribute =>
            member.IsDefined(typeof(TAttribute), inherit);
    }
}
