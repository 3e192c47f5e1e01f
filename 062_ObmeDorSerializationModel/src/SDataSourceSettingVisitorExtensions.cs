using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Hands a data source setting to the visitor overload for its kind (068's setting collection converters call
    /// <c>setting.Accept(visitor)</c>; no file held it): the same exhaustive dispatch as <see cref="SDataSourceSettingsExtensions.Match{T}"/>.
    /// </summary>
    public static class SDataSourceSettingVisitorExtensions
    {
        [Pure]
        public static T Accept<T>(this ISDataSourceSetting setting, ISDataSourceSettingVisitor<T> visitor)
            => setting.Match<T>(visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit,
                                visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit);
    }
}
