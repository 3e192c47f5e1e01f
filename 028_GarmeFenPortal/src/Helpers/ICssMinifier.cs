/*
 * Takes CSS text and returns a minified version of it.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface ICssMinifier
    {
        string Minify(string css);
    }
}
