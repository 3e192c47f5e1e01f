/*
 * Display text paired with the value it stands for.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class LabeledOption
    {
        public string Text { get; set; }
        public LabeledOptionValue Value { get; set; }
    }
}
