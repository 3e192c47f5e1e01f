/*
 * Supplies the phantomjs.exe path by appending the file name directly to the bin path, so that
 * path must already end with a separator.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Phantom;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IPhantomExecutablePath) })]
    public class PhantomExecutablePath : IPhantomExecutablePath
    {
        private readonly IBinPathProvider _binPathProvider;

        public PhantomExecutablePath(IBinPathProvider binPathProvider)
        {
            _binPathProvider = binPathProvider;
        }

        public string Path => _binPathProvider.Path + "phantomjs.exe";
    }
}
