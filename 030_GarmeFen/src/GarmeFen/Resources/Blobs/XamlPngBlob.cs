/*
 * Stores XAML markup as UTF-8 text and serves it as a PNG by rasterizing on demand.
 * AddParametersToXamlPngBlob substitutes @@Key tokens into the stored markup and records prefixed
 * values for binding. GetImageData, TransformToArray and a size lookup with unknown dimensions
 * each render afresh. A failed render is logged and replaced by a placeholder PNG embedded in the
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.Colors;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Xaml;

namespace GarmeFen.Resources.Blobs
{
    [Serializable]
    [ResourceTypeInfo(typeof(XamlPngBlobTypeInfo))]
    public class XamlPngBlob : ImageBlob
    {
        /// <summary>
        /// Binding parameters keyed "InputParam_" plus the caller's key; they are filled only by
        /// AddParametersToXamlPngBlob and passed to every render.
        /// </summary>
        private readonly IDictionary<string, string> _xamlInputParams = new Dictionary<string, string>();

        public override string Data
        {
            get { return Encoding.UTF8.GetString(BinaryData); }
            set { BinaryData = Encoding.UTF8.GetBytes(value); }
        }

        /// <summary>
        /// Fixed because the served bytes are always rendered PNG (or the PNG placeholder),
        /// whatever markup is stored.
        /// </summary>
        public override string MimeType => "image/png";

        public override byte[] TransformToArray()
        {
            return RenderXamlToPng();
        }

        public override byte[] GetImageData()
        {
            return RenderXamlToPng();
        }

        public override Size GetSize()
        {
            // Renders only to learn the size; after a failed render Width stays 0, so Size(0,0) is
            // returned and the next call renders again.
            if (Width == 0 || Height == 0)
                RenderXamlToPng();

            return new Size(Width, Height);
        }

        private byte[] RenderXamlToPng()
        {
            byte[] rawData = null;
            var xaml = Data;
            Rasterizer rasterizer = null;
            var runner = new StaOperationRunner();
            // rawData and rasterizer are captured locals that are set inside the delegate and read
            // after RunInSta; if an exception is caught, rawData stays null.
            runner.RunInSta(() =>
            {
                try
                {
                    rasterizer = Rasterizer.XamlWithBoundParams(xaml, _xamlInputParams);
                    rawData = rasterizer.RenderToPng(true);
                }
                catch (Exception ex)
                {
                    Log.ForContext("OriginalFileName", OriginalFileName)
                        .ForContext("Parameters", _xamlInputParams)
                        .ForContext("Xaml", xaml)
                        .Warning(ex, "An error occurred in {TypeName}", GetType().Name);
                }
            });

            // A null result means the render failed, so the placeholder is returned before
            // rasterizer is read, since rasterizer is still null if XamlWithBoundParams threw.
            if (rawData == null)
                return PlaceHolderImageData();

            Width = rasterizer.Width;
            Height = rasterizer.Height;

            return rawData;
        }

        private byte[] PlaceHolderImageData()
        {
            const string file = "GarmeFen.Resources.placeholder-image.png";

            using (var stream = GetType().Assembly.GetManifestResourceStream(file))
            {
                if (stream == null)
                    throw new Exception("Failed to read placeholder image from executing assembly");

                var placeHolderImageData = new byte[stream.Length];
                stream.Read(placeHolderImageData, 0, placeHolderImageData.Length);

                return placeHolderImageData;
            }
        }

        public void AddParametersToXamlPngBlob(IDictionary<string, string> args)
        {
            // Substitution runs only for a non-empty dictionary. Color values in args are
            // rewritten in place first, so the caller's dictionary changes and the later
            // InputParam_ entries carry the normalized values. For example, {"Fill": "red"}
            // replaces every "@@Fill" in the XAML with the XML-escaped normalized color and adds
            // InputParam_Fill.
            if (args.Any())
            {
                var xaml = Encoding.UTF8.GetString(BinaryData);
                NormalizeColorParameters(args);

                foreach (var arg in args)
                {
                    xaml = xaml.Replace("@@" + arg.Key, arg.Value.EscapeForXml());
                }

                BinaryData = Encoding.UTF8.GetBytes(xaml);
            }

            _xamlInputParams.AddRange(args.Select(kv => new KeyValuePair<string, string>("InputParam_" + kv.Key, kv.Value)));
        }

        private static void NormalizeColorParameters(IDictionary<string, string> args)
        {
            var excludeKeys = new[] { "Size", "Width", "Height", "Angle", "Month" };
            // Keys containing Size, Width, Height, Angle or Month anywhere (case-sensitive) are
            // left alone, so BorderWidth is skipped while Fill is normalized; ToList snapshots the
            // keys because the loop writes to the dictionary.
            var keysToProcess = args.Keys.Where(urlParam => excludeKeys.None(urlParam.Contains)).ToList();

            foreach (var key in keysToProcess)
            {
                args[key] = NormalizeColor(args[key]);
            }
        }

        private static string NormalizeColor(string potentialColorNameOrValue)
        {
            var color = ColorFactory.Parse(potentialColorNameOrValue);

            // Any input whose parsed ARGB value is zero keeps its original text; any other input
            // is replaced by its XAML ARGB form.
            return color.ToArgb() != 0 ? color.ToXamlColorArgb() : potentialColorNameOrValue;
        }
    }

    public class XamlPngBlobTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => XamlPngBlobVersion.V2017P1R04;

        public override Version MinimumUpgradableSchemaVersion => XamlPngBlobVersion.V2016P1R02;

        public override string LocalizedName => ResourceText.TypeName_XamlPngBlob;

        public override IEnumerable<IResourceUpgrade> Upgrades => new[] { new XamlPngBlobHashInitializationUpgrader() };
    }
}
