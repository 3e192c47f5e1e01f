/*
 * Lists two preview locations; Staging comes first, so default(PreviewLocation) is Staging.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
    internal enum PreviewLocation
    {
        Staging,
        Warehouse
    }
}
