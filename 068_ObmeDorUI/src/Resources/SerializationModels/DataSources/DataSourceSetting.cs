using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Resources.SerializationModels;

namespace ObmeDor.UI.Resources.SerializationModels.DataSources
{
    /// <summary>
    /// Значение параметра источника данных. Содержит по одному
    /// типизированному свойству на каждый вид значения.
    /// </summary>
    public record DataSourceSetting
    {
    /// <summary>Строковое значение (не секретная строка).</summary>
    public string String { get; init; }

    /// <summary>Пароль (секретная строка).</summary>
    public SecureString Password { get; init; }

    /// <summary>Символьное значение.</summary>
    public Char? Char { get; init; }

    /// <summary>Логическое значение.</summary>
    public bool? Boolean { get; init; }

    /// <summary>Путь к файлу.</summary>
    public string File { get; init; }

    /// <summary>Целочисленное значение.</summary>
    public long? Long { get; init; }

    /// <summary>Дата и время.</summary>
    public DateTime? DateTime { get; init; }

    /// <summary>Значение перечисления.</summary>
    public OptionedString Enum { get; init; }

    /// <summary>Список выбранных строк.</summary>
    public IReadOnlyList<string> StringList { get; init; }

    /// <summary>Символ с подписью.</summary>
    public OptionedCharacter OptionedChar { get; init; }

    /// <summary>Целое число с подписью.</summary>
    public OptionedLong OptionedLong { get; init; }

    /// <summary>Строка с подписью.</summary>
    public OptionedString OptionedString { get; init; }

    /// <summary>Список выбранных строк с подписями.</summary>
    public IReadOnlyList<OptionedString> OptionedStringList { get; init; }
    }

    /// <summary> Value-object для пары «подпись + Char». </summary>
    public record OptionedCharacter(string Caption, char Value);

    /// <summary> Value-object для пары «подпись + long». </summary>
    public record OptionedLong(string Caption, long Value);

    /// <summary> Value-object для пары «подпись + String».  </summary>
    public record OptionedString(string Caption, string Value);
}
