namespace GarmeFen.Resources
{
    /// <summary>
    /// A resource that can be printed: the portal offers it for printing, PDF attachments and
    /// e-mailed publications (028 checks resource types for it).
    /// </summary>
    public interface IPrintable
    {
    }
}
