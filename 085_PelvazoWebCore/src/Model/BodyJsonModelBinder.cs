/*
 * Deserializes the request body text into the bound parameter's type with Json.NET and the shared
 * client settings.
 */
using System;
using Newtonsoft.Json;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Model {
	public class BodyJsonModelBinder : StringParsingBodyModelBinder {
		protected override object Parse(Type type, string value) => JsonConvert.DeserializeObject(value, type, JsonSettings.Client);
	}
}
