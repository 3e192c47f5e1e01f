/*
 * Renders HTML to a PNG stream of the given size, using an app borrowed from the PNG pool.
 */
using System.IO;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IHtmlToPngConverter) })]
    public class PhantomHtmlToPngConverter : IHtmlToPngConverter
    {
        private readonly IPhantomPngGeneratorApplicationResourcePool _resourcePool;

        public PhantomHtmlToPngConverter(IPhantomPngGeneratorApplicationResourcePool resourcePool)
        {
            _resourcePool = resourcePool;
        }

        public MemoryStream Render(string html, int width, int height)
        {
            // The context is disposed when the method exits, after the rendered stream has already
            // been returned by the app.
            using var context = _resourcePool.GetResourceContext();
            return context.Resource.Render(html, width, height);
        }
    }
}
