/*
 * Exposes a PrintOptions object as read-only page information. Size and orientation are passed
 * through, margins are cloned, and page numbering is wrapped anew on each read.
 */
namespace GarmeFen.Resources.Printing;

public class PrintPageInfo : IPrintPageInfo
{
    /// <summary>
    /// Built from fresh PrintOptions, so it reports A4 with the default margins.
    /// </summary>
    public static readonly IPrintPageInfo Default = new PrintPageInfo(new PrintOptions());

    private readonly PrintOptions _options;

    public PrintPageInfo(PrintOptions options)
    {
        // Rejecting null here lets every property read _options without checks.
        if (options == null)
        {
            throw new ArgumentNullException("options");
        }

        _options = options;
    }

    #region Implementation of IPrintPageInfo

    public PrintPageSize PageSize
    {
        get { return _options.PageSize; }
    }

    public PrintPageOrientation Orientation
    {
        get { return _options.Orientation; }
    }

    public PrintMargins Margins
    {
        // Hands out the clone instead of the stored margins object.
        get { return _options.Margins.Clone(); }
    }

    public IPrintPageNumberInfo PageNumberInfo
    {
        get { return new PrintPageNumberInfo(_options.SectionOptions.PageNumbering); }
    }

    #endregion
}
