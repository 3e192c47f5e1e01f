/*
 * Renders the Razor view at a virtual path with a class-typed view model into an OWIN response.
 */
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public interface IOwinRazorRenderer
    {
        void Render<T>(IOwinResponse response, string virtualPathToRazorView, T viewModel) where T: class;
    }
}
