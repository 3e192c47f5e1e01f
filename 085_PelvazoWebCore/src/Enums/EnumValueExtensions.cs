using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Enums
{
  public static class EnumValueExtensions
  {
    /// <summary>The enum type's members with their localized texts, as the client's enum lists give them.</summary>
    public static IEnumerable<EnumValue> LocalizedEnumValues(this Type enumType) =>
      EnumDefinitionsClientObjectBuilder.LocalizedEnumValues(enumType);
  }
}
