// Stand-in for the renderer bases of Xamarin.Forms.Platform.Android (VisualElementRenderer,
// PageRenderer, ViewRenderer, ElementChangedEventArgs): a renderer is the Android view of a
// Xamarin.Forms element. No renderer draws here; SetElement gives a renderer its element and
// tells it through OnElementChanged, as on Android.
using System;
using Android.Content;
using Android.Views;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            TElement oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }
    }

    public abstract class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }
    }
}
