/*
 * Binds DateTime values through DateTime.Parse after stripping double quotes from both ends, so
 * quoted JSON strings bind too.
 */
using System;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Model {
	[SingleInstance(As = new []{typeof(ITypedModelBinder)})]
	public class DateTimeModelBinder : StringParsingTypedModelBinder<DateTime> {
		protected override DateTime Parse(string value) => DateTime.Parse(value.Trim('"'));
	}
}
