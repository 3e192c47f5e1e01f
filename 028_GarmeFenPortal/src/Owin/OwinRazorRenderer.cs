/*
 * Turns a view model into HTML through the Razor view renderer and writes it to an OWIN response
 * as UTF-8, setting the content type and length. A single instance is registered.
 */
using Autofac.AttributeExtensions;
using Microsoft.Owin;
using GarmeFen.Portal.Controllers;
using System.Text;

namespace GarmeFen.Portal.Owin
{
    [SingleInstance(As = new[] { typeof(IOwinRazorRenderer) })]
    public class OwinRazorRenderer : IOwinRazorRenderer
    {
        private readonly IRazorViewRenderer _razorViewRenderer;

        public OwinRazorRenderer(IRazorViewRenderer razorViewRenderer)
        {
            _razorViewRenderer = razorViewRenderer;
        }

        public void Render<T>(IOwinResponse response, string virtualPathToRazorView, T viewModel) where T : class
        {
            var text = _razorViewRenderer.Render(viewModel!, virtualPathToRazorView);

            response.ContentType = "text/html;";
            var buffer = Encoding.UTF8.GetBytes(text)!;
            response.Body.Write(buffer, 0, buffer.Length);
            // The length is the encoded byte count, not the character count; text "é" gives 2
            // bytes.
            response.ContentLength = buffer.Length;
        }
    }
}
