/*
 * Marks types that carry a settable Hash string alongside their data.
 */
namespace GalveDor.Core.Licensing
{
    public interface IHashable
    {
        string Hash { get; set; }
    }
}
