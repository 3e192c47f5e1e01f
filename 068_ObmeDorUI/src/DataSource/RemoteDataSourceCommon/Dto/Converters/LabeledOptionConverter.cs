/*
 * Converts a received labeled option into the local LabeledOption type, keeping its text
 * unchanged.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using ObmeDor.DataSource.Options;

public class LabeledOptionConverter : ILabeledOptionConverter
{
    public LabeledOption FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.LabeledOption labeledOption)
    {
        // All six Match branches return their argument unchanged, so whichever alternative the
        // value holds is passed on typed as object.
        return new LabeledOption(
            labeledOption.Text,
            labeledOption.Value.Match<object>(
                x => x,
                x => x,
                x => x,
                x => x,
                x => x,
                x => x));
    }
}
