/*
 * Backed by int, with None as 0, Regular as 1 and Unlimited as 2, so the default value is None.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
    public enum SourcePreviewSize : int
    {
        None,
        Regular,
        Unlimited
    }
}
