namespace Pelvazo.Licensing.LicenseRestrictions
{
    /// <summary>
    /// Marks a restriction that is checked but not listed among a licence's restrictions on screen.
    /// </summary>
    public interface IInvisibleRestriction
    {
    }
}
