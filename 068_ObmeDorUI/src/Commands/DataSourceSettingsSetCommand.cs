/*
 * Command objects that turn a key and a typed value from the UI into a data source setting and
 * hand it to an IDataSourceSettingsMutator. Each concrete command picks the setting type by
 * overriding SettingValue. The base Execute builds that setting and passes it to the mutator
 * inside the validation runner. Primitive commands carry a Value, captioned ones also carry a
 * Caption, and the captioned-list command carries a sequence of caption/value pairs. The injected
 * mutator decides what gets changed, such as the data source itself or a pipeline loader's
 * overridable settings.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    /// <summary>
    /// Shared base that stores the runner and the mutator and defines the one execution path used
    /// by every subclass.
    /// </summary>
    public abstract class DataSourceSettingsSetCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IDataSourceSettingsMutator settingsMutator;

        protected DataSourceSettingsSetCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator)
        {
            this.validationRunner = validationRunner;
            this.settingsMutator = settingsMutator;
        }

        /// <summary>
        /// Setting key passed to every setting constructor; it starts as null and must be assigned
        /// before Execute.
        /// </summary>
        public string Key { get; set; } = null!;

        public void Execute()
        {
            // SettingValue is read inside the lambda, so building the setting, including any parse
            // failure in a subclass getter, happens within RunAndValidate rather than before it.
            validationRunner.RunAndValidate(() => settingsMutator.UpdateSetting(SettingValue));
        }

        public void Revert()
        {
            // These commands have no undo: calling Revert always throws NotSupportedException.
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Each subclass builds a new setting object from Key and its own properties on every read;
        /// nothing is cached between reads.
        /// </summary>
        protected abstract IDataSourceSetting SettingValue { get; }
    }
    
    /// <summary>
    /// Base for commands whose setting needs only a key and one typed value.
    /// </summary>
    public abstract class DataSourceSettingsSetPrimitiveCommand<T> : DataSourceSettingsSetCommand
    {
        protected DataSourceSettingsSetPrimitiveCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        public T Value { get; set; } = default!;
    }
    
    /// <summary>
    /// Base for commands whose setting needs a caption alongside the value; here these are the
    /// optioned long, string and character settings and the enum setting.
    /// </summary>
    public abstract class DataSourceSettingsSetCaptionedPrimitiveCommand<T> : DataSourceSettingsSetCommand
    {
        protected DataSourceSettingsSetCaptionedPrimitiveCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }
        
        public T Value { get; set; } = default!;

        public string Caption { get; set; } = null!;
    }
    
    public class DataSourceSettingsSetLongCommand : DataSourceSettingsSetPrimitiveCommand<long>
    {
        public DataSourceSettingsSetLongCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceLongSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetDateTimeCommand : DataSourceSettingsSetPrimitiveCommand<string>
    {
        public DataSourceSettingsSetDateTimeCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue
        {
            get
            {
                // The text is parsed with the invariant culture and RoundtripKind. An ISO 8601
                // string ending in Z gives a Utc DateTime, and one with no offset gives
                // Unspecified. Malformed or null text throws from this getter, and therefore
                // inside the validation runner.
                var dateTime = DateTime.Parse(Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
                return new DataSourceDateTimeSetting(Key, dateTime);
            }
        }
    }
    
    public class DataSourceSettingsSetFileCommand : DataSourceSettingsSetPrimitiveCommand<string>
    {
        public DataSourceSettingsSetFileCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceFileSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetStringCommand : DataSourceSettingsSetPrimitiveCommand<string>
    {
        public DataSourceSettingsSetStringCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceStringSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetPasswordCommand : DataSourceSettingsSetPrimitiveCommand<string>
    {
        public DataSourceSettingsSetPasswordCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourcePasswordSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetCharacterCommand : DataSourceSettingsSetPrimitiveCommand<char>
    {
        public DataSourceSettingsSetCharacterCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceCharacterSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetBooleanCommand : DataSourceSettingsSetPrimitiveCommand<bool>
    {
        public DataSourceSettingsSetBooleanCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceBooleanSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetListCommand : DataSourceSettingsSetPrimitiveCommand<List<string>>
    {
        public DataSourceSettingsSetListCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceStringListSetting(Key, Value);
    }
    
    public class DataSourceSettingsSetCaptionedLongCommand : DataSourceSettingsSetCaptionedPrimitiveCommand<long>
    {
        public DataSourceSettingsSetCaptionedLongCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceOptionedLongSetting(Key, Caption, Value);
    }
    
    public class DataSourceSettingsSetCaptionedStringCommand : DataSourceSettingsSetCaptionedPrimitiveCommand<string>
    {
        public DataSourceSettingsSetCaptionedStringCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceOptionedStringSetting(Key, Caption, Value);
    }
    
    public class DataSourceSettingsSetCaptionedCharacterCommand : DataSourceSettingsSetCaptionedPrimitiveCommand<char>
    {
        public DataSourceSettingsSetCaptionedCharacterCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceOptionedCharacterSetting(Key, Caption, Value);
    }
    
    /// <summary>
    /// Although it is captioned, the enum command stores its value as a string, so the chosen
    /// member travels as text together with its display caption.
    /// </summary>
    public class DataSourceSettingsSetEnumCommand : DataSourceSettingsSetCaptionedPrimitiveCommand<string>
    {
        public DataSourceSettingsSetEnumCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        protected override IDataSourceSetting SettingValue => new DataSourceEnumSetting(Key, Caption, Value);
    }
    
    /// <summary>
    /// Derives from the base directly because it has no single Value; the setting is built from a
    /// sequence of caption/value view models.
    /// </summary>
    public class DataSourceSettingsSetCaptionedListCommand : DataSourceSettingsSetCommand
    {
        public DataSourceSettingsSetCaptionedListCommand(IValidationRunner validationRunner, IDataSourceSettingsMutator settingsMutator) : base(validationRunner, settingsMutator)
        {
        }

        public IEnumerable<CaptionedDataSourceSettingViewModel<string>> Values { get; set; } = null!;

        /// <summary>
        /// Each view model becomes an OptionedString in the same order, and ToList materializes
        /// them when the setting is built. Values must be assigned before Execute, because Select
        /// on null throws ArgumentNullException.
        /// </summary>
        protected override IDataSourceSetting SettingValue => new DataSourceOptionedStringListSetting(Key, Values.Select(v => new OptionedString(v.Caption, v.Value)).ToList());
    }
}
