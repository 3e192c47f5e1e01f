/*
 * Kinds of process script, with display text from ScriptTypeText; Structure is 0 and Data is
 * implicitly 1.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

[LocalizableEnum(typeof(ScriptTypeText)), JavaScriptEnum("ObmeDor.UI")]
public enum ScriptType
{
    Structure = 0,
    Data
}
