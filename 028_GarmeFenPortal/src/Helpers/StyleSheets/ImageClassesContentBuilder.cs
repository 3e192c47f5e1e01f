/*
 * Turns content image paths into CSS rules joined by newlines, one per image. Each rule sets the
 * image as the background of a class named after it, with the URL taken from the content resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
	[SingleInstance(As = new[] { typeof(IImageClassesContentBuilder) })]
	public class ImageClassesContentBuilder : IImageClassesContentBuilder
	{
		private readonly IContentUrlResolver urlResolver;
		private const string LightCssSuffix = "-light";

		public ImageClassesContentBuilder(IContentUrlResolver urlResolver)
		{
			this.urlResolver = urlResolver;
		}

		public string Build(IEnumerable<ContentPath> images)
		{
			return images.Select(BuildImageClasses).Join(Environment.NewLine);
		}

		private string BuildImageClasses(ContentPath image)
		{
			string cssNames = "." + image.CssClass();
			if (IsLightIcon(image.CssClass()))
			{
				// For example, a class arrow-light gives the selector .arrow-light, .icon-light
				// .arrow, so the light image also applies under an icon-light container. The
				// suffix check ignores case, but this removal is case-sensitive and strips every
				// occurrence.
				cssNames += ", .icon-light ." + image.CssClass().Replace(LightCssSuffix, "");
			}
			string mapCss = BackgroundImageCssDefinition(image);
			return cssNames + mapCss;
		}

		private static bool IsLightIcon(string imageClassName)
		{
			return imageClassName.EndsWith(LightCssSuffix, StringComparison.OrdinalIgnoreCase);
		}

		private string BackgroundImageCssDefinition(ContentPath image)
		{
			return " { background-image: url(" + urlResolver.Create(image) + "); }";
		}
	}
}
