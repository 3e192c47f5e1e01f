namespace Pelvazo.Olap.Query;

using System.Text.RegularExpressions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Amo;

/// <inheritdoc cref="MdxDateTimeParameterPopulator" />
/// <summary>
/// Date time parameter populator for scripted measures. Each matched date format string
/// is replaced by a call to the IsoToday() extension function.
/// </summary>
public class ScriptDateTimeParameterPopulator(
    ICurrentQueryDateProvider currentDateProvider,
    IDateDimensionKeyFormatProvider dateDimensionKeyFormatProvider,
    IAmoDataManager amoDataManager,
    StorageEngine storageEngine
)
    : MdxDateTimeParameterPopulator(currentDateProvider, dateDimensionKeyFormatProvider, amoDataManager, storageEngine)
{
    /// <summary>
    /// The match is ignored, so every placeholder, whatever its format, becomes the same call, and
    /// the server computes today's date when the script runs.
    /// </summary>
    protected override string ReplaceFormatString(Match match) => "[Pelvazo Extensions].IsoToday()";
}
