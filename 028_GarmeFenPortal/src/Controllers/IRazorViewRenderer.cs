/*
 * Renders a model with the view at a file path and returns the output as a string.
 */
namespace GarmeFen.Portal.Controllers
{
	public interface IRazorViewRenderer
	{
		string Render(object model, string filePath);
	}
}
