/*
 * Renders HTML at a given width and height into a memory stream.
 */
using System.IO;

namespace GarmeFen.Portal.Printing
{
    public interface IHtmlToPngConverter
    {
        MemoryStream Render(string html, int width, int height);
    }
}
