/*
 * Converts a whole setting collection to and from its API transfer form. On the way out, each
 * setting goes through DataSourceSettingToDtoVisitor and the collection's Version is written as a
 * string. On the way in, each DTO setting dispatches to the private from-DTO visitor, which
 * rebuilds the matching core setting class, and the version string is parsed back. Both visitors
 * are held in fields and reused across calls.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Dto = Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource.Settings;

/// <summary>
/// The attribute registers the class with Autofac as one shared instance exposed as
/// IDataSourceSettingsCollectionConverter, so the visitor fields below serve every caller.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataSourceSettingsCollectionConverter) })]
public class DataSourceSettingsCollectionConverter : IDataSourceSettingsCollectionConverter
{
    public  Dto.DataSourceSettingCollection ToSerializationModel( IDataSourceSettingCollection settings ) => new()
                                                                                                         {
                                                                                                             Settings = settings.Settings.Select( s => s.Accept( _toDtoConverter ) ).ToList(),
                                                                                                             Version = settings.Version.ToString()
                                                                                                         };

    // Version.Parse throws on a null or malformed string, and also on a single component such as
    // "1". An incoming DTO must therefore carry at least a major.minor version.
    public IDataSourceSettingCollection FromSerializationModel( Dto.DataSourceSettingCollection settings ) => new Core.Source.DataSourceSettingCollection( settings.Settings.Select( s => s.Accept( _fromDtoConverter ) ), Version.Parse( settings.Version ) );

    private readonly DataSourceSettingToDtoVisitor _toDtoConverter = new();
    private readonly DataSourceSettingFromDtoVisitor _fromDtoConverter = new();

    // Each method receives the key and the already-unpacked payload from the DTO and builds the
    // core class of the same kind. Those constructors throw ArgumentException on a null key, a
    // null caption or a null reference-type value.
    private class DataSourceSettingFromDtoVisitor : Dto.IDataSourceSettingVisitor<IDataSourceSetting>
    {
        public IDataSourceSetting VisitBoolean( string key, bool booleanValue ) => new DataSourceBooleanSetting( key, booleanValue );

        public IDataSourceSetting VisitCharacter( string key, char characterValue ) => new DataSourceCharacterSetting( key, characterValue );

        public IDataSourceSetting VisitDateTime( string key, DateTime dateTimeValue ) => new DataSourceDateTimeSetting( key, dateTimeValue );

        public IDataSourceSetting VisitEnum( string key, Dto.OptionedString enumValue ) => new DataSourceEnumSetting( key, enumValue.Caption, enumValue.Value );

        public IDataSourceSetting VisitFile( string key, string file ) => new DataSourceFileSetting( key, file );

        public IDataSourceSetting VisitLong( string key, long longValue ) => new DataSourceLongSetting( key, longValue );

        public IDataSourceSetting VisitOptionedCharacter( string key, Dto.OptionedCharacter optionedCharacter ) => new DataSourceOptionedCharacterSetting( key, optionedCharacter.Caption, optionedCharacter.Value );

        public IDataSourceSetting VisitOptionedLong( string key, Dto.OptionedLong optionedLong ) => new DataSourceOptionedLongSetting( key, optionedLong.Caption, optionedLong.Value );

        /// <summary>
        /// Each DTO entry becomes an OptionedString in the same order, and the setting's
        /// constructor copies the resulting list once more.
        /// </summary>
        public IDataSourceSetting VisitOptionedStringList( string key, System.Collections.Generic.List<Dto.OptionedString> optionedStrings ) => new DataSourceOptionedStringListSetting( key, optionedStrings.Select( s => new OptionedString( s.Caption, s.Value ) ).ToList() );

        public IDataSourceSetting VisitOptionedString( string key, Dto.OptionedString optionedString ) => new DataSourceOptionedStringSetting( key, optionedString.Caption, optionedString.Value );

        public IDataSourceSetting VisitPassword( string key, string password ) => new DataSourcePasswordSetting( key, password );

        /// <summary>
        /// The DTO's List is passed straight in, so the new setting shares that list object with
        /// the DTO.
        /// </summary>
        public IDataSourceSetting VisitStringList( string key, System.Collections.Generic.List<string> stringList ) => new DataSourceStringListSetting( key, stringList );

        public IDataSourceSetting VisitString( string key, string stringValue ) => new DataSourceStringSetting( key, stringValue );
    }
}
