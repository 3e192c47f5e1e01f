/*
 * Reads the entire request body as text and passes it, with the target model type, to the
 * subclass's Parse. The parsed value is returned and is also added to model state under the model
 * name, together with the raw body text. A zero-length request, or a null or empty body, binds to
 * null without calling Parse.
 */
using System;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Model {
    /// <summary>
    /// Adapter for creating an <see cref="IModelBinder" /> from a function that
    /// parses the request body.
    /// </summary>
    public abstract class StringParsingBodyModelBinder : IModelBinder {

		protected abstract object Parse(Type type, string value);

		public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext) {
			var body = BodyText(controllerContext.HttpContext.Request);
			if (body.IsNullOrEmpty()) {
				return null;
			}

			var result = Parse(bindingContext.ModelType, body);
			bindingContext.ModelState.Add(bindingContext.ModelName, new ModelState {Value = new ValueProviderResult(result, body, CultureInfo.CurrentCulture)});
			return result;
		}



		private static string BodyText(HttpRequestBase request) {
			using (var stream = new MemoryStream()) {
				
				if (request.ContentLength == 0) {
					return null;
				}
				// Rewinds first so the whole body is copied even if the stream was read before.
				request.InputStream.Position = 0;
				request.InputStream.CopyTo(stream);
				stream.Position = 0;
				using var reader = new StreamReader(stream);
				return reader.ReadToEnd();
			}
		}
	}
}
