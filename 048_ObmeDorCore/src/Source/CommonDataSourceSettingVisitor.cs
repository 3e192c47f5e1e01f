/*
 * Provides a visitor base whose thirteen per-kind Visit overloads all pass their setting to one
 * VisitSetting call. A subclass supplies a single shared behaviour there and overrides only the
 * overloads for kinds that need different handling. Each overload is virtual and forwards the
 * setting unchanged, typed as the common setting interface.
 */
namespace ObmeDor.Core.Source
{
    public abstract class CommonDataSourceSettingVisitor<T> : IDataSourceSettingVisitor<T>
    {
        /// <summary>
        /// Receives every setting whose overload is not overridden; the concrete kind is no longer
        /// in the static type here, so logic that depends on it belongs in an override of the
        /// specific Visit.
        /// </summary>
        protected abstract T VisitSetting(IDataSourceSetting setting);

        public virtual T Visit(IDataSourceStringSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourcePasswordSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceCharacterSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceBooleanSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceFileSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceLongSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceDateTimeSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceEnumSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceStringListSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceOptionedCharacterSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceOptionedLongSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceOptionedStringSetting setting)
        {
            return VisitSetting(setting);
        }

        public virtual T Visit(IDataSourceOptionedStringListSetting setting)
        {
            return VisitSetting(setting);
        }
    }

}
