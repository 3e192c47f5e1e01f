/*
 * Checks the caption the collation formatter builds for a dictionary sort. Sensitivity options
 * follow the base name after " - " and are joined by ", ". With no options the base name stands
 * alone.
 */
using ObmeDor.SqlGraph;
using ObmeDor.UI.Helper;
using Xunit;

public class CollationFormatterTests
{
    // The captions come from the embedded ModelCollationText resources; accent before case.
    [Fact]
    public void DictionarySortListsAccentThenCaseSensitivity()
    {
        var text = new CollationFormatter().FormatCollation(Collation.DictionarySort(caseSensitive: true, accentSensitive: true));
        Assert.Equal("Dictionary sort - Accent sensitive, Case sensitive", text);
    }

    [Fact]
    public void DictionarySortWithoutOptionsHasNoSeparator() =>
        Assert.Equal("Dictionary sort", new CollationFormatter().FormatCollation(Collation.DictionarySort(false, false)));
}
