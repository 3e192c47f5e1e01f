using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Pelvazo.Localization;

namespace ObmeDor.SqlGraph.DataTypes
{
  public static class DataTypeNames
  {
    private static IResourceManager _resourceManager;

    public static IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("ObmeDor.SqlGraph.DataTypes.DataTypeNames", typeof(DataTypeNames).Assembly));

    public static string Binary => ResourceManager.GetString("Binary");

    public static string Boolean => ResourceManager.GetString("Boolean");

    public static string Date => ResourceManager.GetString("Date");

    public static string DateTime => ResourceManager.GetString("DateTime");

    public static string DateTimeWithTimeZone => ResourceManager.GetString("DateTimeWithTimeZone");

    public static string FriendlyNameWithLength => ResourceManager.GetString("FriendlyNameWithLength");

    public static string Integer => ResourceManager.GetString("Integer");

    public static string Numeric => ResourceManager.GetString("Numeric");

    public static string String => ResourceManager.GetString("String");

    public static string Timestamp => ResourceManager.GetString("Timestamp");
  }
}
