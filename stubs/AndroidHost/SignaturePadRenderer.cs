// Stand-in for the Android renderer of 034's SignaturePad (its platform half, which no part
// holds): it gives the pad its internals (SetInternals: the image, the drawn points, whether it is
// blank), keeps the strokes a person draws on it (the host's "draw N x,y x,y ..."), tells the app
// when the pad stops or starts being blank (SignaturePadControlIsBlankPropertyChangedEvent) and
// makes the image as a PNG of black lines through the drawn points on white.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Helpers;
using StbImageWriteSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SignaturePad), typeof(AndroidHost.SignaturePadRenderer))]

namespace AndroidHost
{
    public class SignaturePadRenderer : ViewRenderer<SignaturePad, Android.Views.View>
    {
        const int Margin = 10;

        readonly List<List<DrawPoint>> _strokes = new List<List<DrawPoint>>();

        public SignaturePadRenderer(Context context) : base(context)
        {
        }

        bool IsBlank => _strokes.Count == 0;

        protected override void OnElementChanged(ElementChangedEventArgs<SignaturePad> e)
        {
            base.OnElementChanged(e);
            e.NewElement?.SetInternals(GetImage, () => _strokes.SelectMany(s => s).ToList(), () => IsBlank);
        }

        /// <summary>A stroke through the points "x,y x,y ..."; the first one tells the app that the pad holds a signature.</summary>
        public void Draw(string points)
        {
            List<DrawPoint> stroke = points.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(','))
                .Select(xy => new DrawPoint(Math.Max(0, float.Parse(xy[0])), Math.Max(0, float.Parse(xy[1]))))
                .ToList();
            if (stroke.Count == 0)
                return;
            bool wasBlank = IsBlank;
            _strokes.Add(stroke);
            if (wasBlank)
                Messaging.Send(new SignaturePadControlIsBlankPropertyChangedEvent(false));
        }

        public override string ToString() => IsBlank ? "blank" : $"signed ({_strokes.Count} stroke(s))";

        Stream GetImage()
        {
            List<DrawPoint> all = _strokes.SelectMany(s => s).ToList();
            int width = (int)(all.Count == 0 ? 0 : all.Max(p => p.X)) + 2 * Margin;
            int height = (int)(all.Count == 0 ? 0 : all.Max(p => p.Y)) + 2 * Margin;
            var pixels = Enumerable.Repeat((byte)255, width * height).ToArray();
            foreach (List<DrawPoint> stroke in _strokes)
                for (int i = 0; i < stroke.Count; i++)
                    Line(pixels, width, stroke[Math.Max(0, i - 1)], stroke[i]);

            var image = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.Grey, image);
            image.Position = 0;
            return image;
        }

        static void Line(byte[] pixels, int width, DrawPoint from, DrawPoint to)
        {
            int steps = (int)Math.Max(1, Math.Max(Math.Abs(to.X - from.X), Math.Abs(to.Y - from.Y)));
            for (int s = 0; s <= steps; s++)
            {
                int x = (int)(from.X + (to.X - from.X) * s / steps) + Margin;
                int y = (int)(from.Y + (to.Y - from.Y) * s / steps) + Margin;
                pixels[y * width + x] = 0;
            }
        }
    }
}
