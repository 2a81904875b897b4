// Stands in for the Android host: Xamarin.Forms.Platform.Android's renderers (ExportRenderer,
// IVisualElementRenderer, VisualElementRenderer, ViewRenderer and the stock renderers that BraraTor.Droid
// derives from), image source handlers and extension methods. Plain: a renderer follows its element
// (OnElementChanged, OnElementPropertyChanged) and holds its native control; the stock renderers copy the
// element's text into it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AContext = Android.Content.Context;
using ABitmap = Android.Graphics.Bitmap;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.Widget;
    using Button = Xamarin.Forms.Button;
    using ListView = Xamarin.Forms.ListView;

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }

        public TElement OldElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);

        void UpdateLayout();
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        public FormsViewGroup(AContext context) : base(context) { }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context) : base(context) { }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= ElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += ElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        void ElementPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        /// <summary>Places the renderer where its element's bounds are, in pixels.</summary>
        public virtual void UpdateLayout()
        {
            if (Element == null)
                return;
            var scale = Device.Info.ScalingFactor;
            var b = Element.Bounds;
            Layout((int)(b.X * scale), (int)(b.Y * scale), (int)(b.Right * scale), (int)(b.Bottom * scale));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= ElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    /// <summary>What renders an element that no renderer is exported for.</summary>
    sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(AContext context) : base(context) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(AContext context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => default(TNativeView);

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            if (control != null)
                AddView(control);
        }

        /// <summary>A stock renderer creates its native control for its first element.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null)
                    SetNativeControl(control);
            }
            base.OnElementChanged(e);
        }
    }

    /// <summary>A stock renderer whose native control is a text view showing the element's text.</summary>
    public abstract class TextRenderer<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : TextView
    {
        protected TextRenderer(AContext context) : base(context) { }

        internal abstract string Text { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
                Control.Text = Text ?? "";
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Copies the text again on every property change, whatever property changed. Other
            // properties such as text color or font are never applied to the control, where the
            // stock renderers apply them.
            if (Control != null)
                Control.Text = Text ?? "";
        }
    }

    public class LabelRenderer : TextRenderer<Label, TextView>
    {
        public LabelRenderer(AContext context) : base(context) { }

        protected override TextView CreateNativeControl() => new TextView(Context);

        internal override string Text => Element?.Text;
    }

    public class ButtonRenderer : TextRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(AContext context) : base(context) { }

        protected override global::Android.Widget.Button CreateNativeControl()
        {
            var button = new global::Android.Widget.Button(Context);
            button.Click += (sender, e) => ((IButtonController)Element)?.SendClicked();
            return button;
        }

        internal override string Text => Element?.Text;
    }

    public class EditorRenderer : TextRenderer<Editor, EditText>
    {
        public EditorRenderer(AContext context) : base(context) { }

        protected override EditText CreateNativeControl() => new EditText(Context);

        internal override string Text => Element?.Text;
    }

    public class PickerRenderer : TextRenderer<Picker, EditText>
    {
        public PickerRenderer(AContext context) : base(context) { }

        /// <summary>
        /// The picker's control is a plain EditText with no dialog behind it, so tapping it opens
        /// nothing, where the stock renderer shows a list of items to choose from. It only shows
        /// SelectedItem's text, or "" when nothing is selected.
        /// </summary>
        protected override EditText CreateNativeControl() => new EditText(Context);

        internal override string Text => Element?.SelectedItem?.ToString();
    }

    public class DatePickerRenderer : TextRenderer<DatePicker, EditText>
    {
        public DatePickerRenderer(AContext context) : base(context) { }

        /// <summary>
        /// A plain EditText with no dialog behind it, so tapping it opens nothing, where the stock
        /// renderer shows a DatePickerDialog; TimePickerRenderer below is the same, where the stock
        /// renderer shows a TimePickerDialog.
        /// </summary>
        protected override EditText CreateNativeControl() => new EditText(Context);

        internal override string Text => Element?.Date.ToString(Element.Format);
    }

    public class TimePickerRenderer : TextRenderer<TimePicker, EditText>
    {
        public TimePickerRenderer(AContext context) : base(context) { }

        protected override EditText CreateNativeControl() => new EditText(Context);

        internal override string Text => Element == null ? null : DateTime.Today.Add(Element.Time).ToString(Element.Format);
    }

    public class ImageRenderer : ViewRenderer<Image, ImageView>
    {
        public ImageRenderer(AContext context) : base(context) { }

        /// <summary>
        /// The element's Source is never loaded into the ImageView, so the control stays empty,
        /// where the stock renderer loads the source through an image source handler and sets the
        /// bitmap.
        /// </summary>
        protected override ImageView CreateNativeControl() => new ImageView(Context);
    }

    /// <summary>Makes the list's rows: the view of each row gets its renderer, and lets go of it when the row goes.</summary>
    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        List<View> rows = new List<View>();

        public ListViewRenderer(AContext context) : base(context) { }

        protected override global::Android.Widget.ListView CreateNativeControl() => new global::Android.Widget.ListView(Context);

        static ITemplatedItemsList<Cell> Cells(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems;

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
                Cells(e.OldElement).CollectionChanged -= MakeRows;
            if (e.NewElement != null)
                Cells(e.NewElement).CollectionChanged += MakeRows;
            MakeRows(null, null);
        }

        void MakeRows(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only ViewCell rows that have a View are rendered. A TextCell or an ImageCell gets no
            // row here, and the native ListView is given no adapter, where the stock renderer
            // shows every kind of cell through its adapter.
            var now = Element == null ? new List<View>() : Cells(Element).OfType<ViewCell>().Select(cell => cell.View).Where(view => view != null).ToList();
            foreach (var row in rows.Except(now))
                Platform.Unrender(row);
            foreach (var row in rows = now)
                Platform.Render(row);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Cells(Element).CollectionChanged -= MakeRows;
                rows.ForEach(Platform.Unrender);
                rows.Clear();
            }
            base.Dispose(disposing);
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(AContext context) : base(context) { }
    }

    public class NavigationRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationRenderer(AContext context) : base(context) { }
    }

    public interface IImageSourceHandler : IRegisterable
    {
        Task<ABitmap> LoadImageAsync(ImageSource imagesource, AContext context, CancellationToken cancelationToken = default(CancellationToken));
    }

    /// <summary>An image file: a path on this machine, as the app keeps its files.</summary>
    public sealed class FileImageSourceHandler : IImageSourceHandler
    {
        public Task<ABitmap> LoadImageAsync(ImageSource imagesource, AContext context, CancellationToken cancelationToken = default(CancellationToken)) =>
            Task.Run(() => imagesource is FileImageSource file ? global::Android.Graphics.BitmapFactory.DecodeFile(file.File) : null, cancelationToken);
    }

    /// <summary>An image at a URI, downloaded.</summary>
    public sealed class ImageLoaderSourceHandler : IImageSourceHandler
    {
        public async Task<ABitmap> LoadImageAsync(ImageSource imagesource, AContext context, CancellationToken cancelationToken = default(CancellationToken))
        {
            if (!(imagesource is UriImageSource uri))
                return null;
            using (var stream = await Device.PlatformServices.GetStreamAsync(uri.Uri, cancelationToken).ConfigureAwait(false))
                return stream == null ? null : global::Android.Graphics.BitmapFactory.DecodeStream(stream);
        }
    }

    public sealed class StreamImagesourceHandler : IImageSourceHandler
    {
        public async Task<ABitmap> LoadImageAsync(ImageSource imagesource, AContext context, CancellationToken cancelationToken = default(CancellationToken))
        {
            if (!(imagesource is StreamImageSource streamsource) || streamsource.Stream == null)
                return null;
            using (var stream = await streamsource.Stream(cancelationToken).ConfigureAwait(false))
                return stream == null ? null : global::Android.Graphics.BitmapFactory.DecodeStream(stream);
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor(unchecked((byte)(byte.MaxValue * self.R)), unchecked((byte)(byte.MaxValue * self.G)), unchecked((byte)(byte.MaxValue * self.B)), unchecked((byte)(byte.MaxValue * self.A)));
    }

    public static class FontExtensions
    {
        /// <summary>The font's size in scaled pixels; a named size takes the platform's size for it.</summary>
        public static float ToScaledPixel(this Font self)
        {
            if (self.IsDefault)
                return 14;
            if (self.UseNamedSize)
                return (float)Device.GetNamedSize(self.NamedSize, typeof(Label), false);
            return (float)self.FontSize;
        }
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this AView view) => (view?.Parent as global::Android.Views.ViewGroup)?.RemoveView(view);
    }
}
