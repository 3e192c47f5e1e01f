using System.Web.Mvc;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// this attribute applies to results of type JavaScriptResult and is used to minify javascript before
    /// returning result to client 
    /// </summary>
    public sealed class MinifyAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// Rewrites the result before it executes, so the client receives the minified text.
        /// </summary>
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            var javaScriptResult = filterContext.Result as JavaScriptResult;
            if (javaScriptResult != null)
            {
                var minifier = new ScriptMinifier();
                javaScriptResult.Script = minifier.Minify(javaScriptResult.Script);
            }
            else
            {
                // A ContentResult is only minified when its ContentType is exactly "text/css"; a
                // value with a charset suffix or different casing is left as is.
                var contentResult = filterContext.Result as ContentResult;
                if (contentResult != null && contentResult.ContentType == "text/css")
                {
                    var minifier = new CssMinifier();
                    contentResult.Content = minifier.Minify(contentResult.Content);
                }
            }

            base.OnResultExecuting(filterContext);
        }
    }
}
