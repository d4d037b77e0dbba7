// Stand-in for Xamarin.Forms.Platform.Android, the Forms platform of an Android head, which needs
// the Android workload: the renderer base that is handed an element and passes on its property
// changes as the platform does, and the attribute that registers a renderer.
using System;
using System.ComponentModel;
using Android.Content;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        /// <summary>
        /// Set on an element when a renderer takes it; its change, named "Renderer", reaches the
        /// renderer as the first property change.
        /// </summary>
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(object), typeof(Platform), null);
    }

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

    public abstract class ViewRenderer<TElement, TNativeView> : global::Android.Views.ViewGroup, IRegisterable
        where TElement : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }
        public TNativeView Control { get; private set; }

        /// <summary>
        /// Hands the element to the renderer: OnElementChanged, then each property change of the
        /// element reaches OnElementPropertyChanged, starting with the renderer's own.
        /// </summary>
        public void SetElement(TElement element)
        {
            TElement oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
            element.PropertyChanged += OnElementPropertyChanged;
            element.SetValue(Platform.RendererProperty, this);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            control.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            Control = control;
        }
    }
}
