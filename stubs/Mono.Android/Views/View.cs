// Stand-in for Android.Views.View, ViewGroup, TextureView and LayoutInflater of Mono.Android, for
// what the renderers and effects call. Nothing is drawn here: a view keeps its context, its
// children, its background colour and its elevation. The app's layouts are not compiled into this
// build, so inflating one fails as Android does for a layout it cannot find.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        AtMost = int.MinValue,
        Exactly = 0x40000000,
    }

    public class View : IDisposable
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Content.Res.Resources Resources => Context.Resources;

        public Color? BackgroundColor { get; private set; }

        /// <summary>How far above its parent the view is, in pixels; Android draws its shadow from it.</summary>
        public float Elevation { get; set; }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public T FindViewById<T>(int id) where T : View
        {
            return null;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        public void Layout(int l, int t, int r, int b)
        {
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static class MeasureSpec
        {
            const int ModeMask = 0x3 << 30;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & ~ModeMask) | ((int)mode & ModeMask);
            }
        }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            _children.Add(child);
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        public class LayoutParams
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    public class TextureView : View
    {
        public TextureView(Context context) : base(context)
        {
        }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        /// <summary>What the view shows; with no camera feeding it, nothing.</summary>
        public Bitmap Bitmap => null;

        public interface ISurfaceTextureListener
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);

            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);

            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);

            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    public class LayoutInflater
    {
        readonly Context _context;

        internal LayoutInflater(Context context)
        {
            _context = context;
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            throw new InflateException($"Layout resource 0x{resource:x8} is not in this build.");
        }
    }
}
