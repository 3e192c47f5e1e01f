/*
 * Holds a rendered KPI image: its pixel size, the MemoryStream with its bytes, and their MIME
 * type, all set by the constructor.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Resources.Kpis;

public class KpiImage(Size<Pixels> renderedSize, MemoryStream stream, string mimeType)
{
    public Size<Pixels> RenderedSize { get; private set; } = renderedSize;
    public MemoryStream Stream { get; private set; } = stream;
    public string MimeType { get; private set; } = mimeType;
}
