/*
 * Builds URLs for ribbon tab images that all come from one XAML template resource, passing colors,
 * sizes and flags as URL parameters. Each builder sets a two-stop gradient from the first color at
 * offset 0 to the second color at offset 1. The left and right tab builders differ only in the
 * FlipXTransform value. The rectangle builder always sets CenterPiece to True and chooses the
 * gradient end from its flag.
 */
using Pelvazo.Web.Core;
using GarmeFen.Portal.Controllers;

namespace GarmeFen.Portal.Helpers
{
    internal static class PredefinedImages
    {
        public static string MakeLeftTabImage(string height, string curvature, string topColor, string bottomColor,
                                              string isRoundingDisabled = "False")
        {
            // The curvature argument is sent as Width, and CenterPiece carries isRoundingDisabled,
            // which is 'False' by default. FlipXTransform is -1 here and 1 in MakeRightTabImage.
            return GetImageUrl(new UrlParameter("Color", topColor),
                               new UrlParameter("ColorOffset", "0"),
                               new UrlParameter("ColorEnd", bottomColor),
                               new UrlParameter("ColorEndOffset", "1"),
                               new UrlParameter("Width", curvature),
                               new UrlParameter("Height", height),
                               new UrlParameter("FlipXTransform", "-1"),
                               new UrlParameter("CenterPiece", isRoundingDisabled)
                );
        }

        public static string MakeRightTabImage(string height, string curvature, string topColor, string bottomColor,
                                               string isRoundingDisabled = "False")
        {
            return GetImageUrl(new UrlParameter("Color", topColor),
                               new UrlParameter("ColorOffset", "0"),
                               new UrlParameter("ColorEnd", bottomColor),
                               new UrlParameter("ColorEndOffset", "1"),
                               new UrlParameter("Width", curvature),
                               new UrlParameter("Height", height),
                               new UrlParameter("FlipXTransform", "1"),
                               new UrlParameter("CenterPiece", isRoundingDisabled)
                );
        }

        public static string MakeGradientRectangleImage(string height, string width, string topColor, string bottomColor, bool topToBottomGradient = true)
        {
            string gradientEnd;
            // For example, topToBottomGradient false sends GradientEnd=1,0; the default sends 0,1.
            if(topToBottomGradient)
                gradientEnd = "0,1";
            else
                gradientEnd = "1,0";

            return GetImageUrl(new UrlParameter("Color", topColor),
                new UrlParameter("ColorOffset", "0"),
                new UrlParameter("ColorEnd", bottomColor),
                new UrlParameter("ColorEndOffset", "1"),
                new UrlParameter("Height", height),
                new UrlParameter("Width", width),
                new UrlParameter("CenterPiece", "True"),
                new UrlParameter("GradientEnd", gradientEnd)
                );
        }

        private static string GetImageUrl(params UrlParameter[] args)
        {
            // The template name and the false flag are fixed, so every image built here comes from
            // the same template and differs only in its parameters.
            return ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.Ribbon.Images.TabImageBase.xaml", false, args);
        }
    }
}
