using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Pelvazo.Xaml
{
    /// <summary>
    /// Renders XAML to a PNG with WPF (on an STA thread, see StaOperationRunner). Parameters are
    /// bound as resources of the root element under their keys ("InputParam_Color"). The size is the
    /// one given, else the root's own Width/Height, else what it measures to; Width/Height hold the
    /// pixel size of the last render.
    /// </summary>
    public class Rasterizer
    {
        // Held as object: a field of a WPF type would stop the whole assembly's types loading where
        // WPF is absent (Mono); only rendering needs it.
        private readonly object _root;
        private readonly Size? _size;

        public Rasterizer(FrameworkElement root, Size size)
        {
            _root = root;
            _size = size;
        }

        private Rasterizer(FrameworkElement root)
        {
            _root = root;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public static FrameworkElement LoadXaml(string xaml) => (FrameworkElement)XamlReader.Parse(xaml);

        public static Rasterizer XamlWithBoundParams(string xaml, IDictionary<string, string> parameters)
        {
            var root = LoadXaml(xaml);
            foreach (var parameter in parameters)
            {
                root.Resources[parameter.Key] = parameter.Value;
            }
            return new Rasterizer(root);
        }

        private FrameworkElement Root => (FrameworkElement)_root;

        public byte[] RenderToPng(bool retainTransparentBackground)
        {
            var size = _size ?? NaturalSize();
            Root.Measure(size);
            Root.Arrange(new Rect(size));
            Root.UpdateLayout();
            Width = Math.Max(1, (int)Math.Ceiling(size.Width));
            Height = Math.Max(1, (int)Math.Ceiling(size.Height));

            var bitmap = new RenderTargetBitmap(Width, Height, 96, 96, PixelFormats.Pbgra32);
            if (!retainTransparentBackground)
            {
                var background = new DrawingVisual();
                using (var context = background.RenderOpen())
                {
                    context.DrawRectangle(Brushes.White, null, new Rect(size));
                }
                bitmap.Render(background);
            }
            bitmap.Render(Root);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        private Size NaturalSize()
        {
            if (!double.IsNaN(Root.Width) && !double.IsNaN(Root.Height))
            {
                return new Size(Root.Width, Root.Height);
            }
            Root.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return Root.DesiredSize;
        }
    }
}
