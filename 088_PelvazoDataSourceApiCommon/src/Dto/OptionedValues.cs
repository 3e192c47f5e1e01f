namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// A chosen option: its value and the caption shown for it.
    /// </summary>
    public class OptionedString
    {
        public string Caption { get; set; }

        public string Value { get; set; }
    }

    public class OptionedCharacter
    {
        public string Caption { get; set; }

        public char Value { get; set; }
    }

    public class OptionedLong
    {
        public string Caption { get; set; }

        public long Value { get; set; }
    }
}
