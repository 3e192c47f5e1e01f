namespace GarmeFen.Core
{
    /// <summary>
    /// Told when the installed licence has changed on any server (LicenseChangedBusEventListener passes the
    /// bus's ILicenseChangedEvent on), so that what was read from the former licence is dropped.
    /// </summary>
    public interface ILicenseChangedObserver
    {
        void OnNext();
    }
}
