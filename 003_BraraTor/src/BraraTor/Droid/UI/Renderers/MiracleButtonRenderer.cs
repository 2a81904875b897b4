/*
 * Registers an Android renderer for MiracleButton that applies its alignment, font and background
 * image. It also paints a stroked border layer once per view size and lets shared code trigger a
 * native click. OnElementChanged subscribes to PerfomClickEvent, sets gravity, then calls SetFont
 * and SetBackground, and property changes re-run those two. An image loads asynchronously into
 * buttonDrawable, and OnDrawForeground builds gradientDrawable and layers it over that image or
 * over the captured original background. The isDrawn flag limits this to one build per size, and
 * Dispose unsubscribes the event and disposes the cached drawables.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(BraraTor.UI.Controls.MiracleButton), typeof(BraraTor.Droid.UI.Renderers.MiracleButtonRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    using System;
    using System.ComponentModel;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Util;
    using Android.Views;
    using BraraTor.Droid.UI.Renderers.Support;
    using BraraTor.UI.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;
    using AView = Android.Views.View;
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public class MiracleButtonRenderer : ButtonRenderer
    {
        /// <summary>
        /// The element cast to MiracleButton. It is null before OnElementChanged and after Cleanup,
        /// and the callbacks check it so work arriving after disposal is skipped.
        /// </summary>
        private MiracleButton btn;
        /// <summary>
        /// Border layer built in OnDrawForeground. SetBackground reuses it so an image that loads
        /// later still sits under the border.
        /// </summary>
        private GradientDrawable gradientDrawable;
        /// <summary>
        /// Image layer from the most recent completed background load. OnDrawForeground places the
        /// border over it when present.
        /// </summary>
        private ButtonDrawable buttonDrawable;
        /// <summary>
        /// The control's background, captured the first time a border is drawn without an image.
        /// Later rebuilds layer over this instead of over the previous LayerDrawable, which avoids
        /// nesting layers on each size change.
        /// </summary>
        private Drawable bg;
        /// <summary>
        /// True once the border layer has been applied for the current size. OnSizeChanged clears
        /// it so the next foreground pass rebuilds the stroke and corners.
        /// </summary>
        private bool isDrawn;

        /// <summary>
        /// Clearing the will-not-draw flag keeps Android from skipping this view's draw pass, which
        /// the border logic in OnDrawForeground depends on.
        /// </summary>
        public MiracleButtonRenderer(Context context) : base(context) => SetWillNotDraw(false);

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Unsubscribing here stops the shared button from calling PerformClick through a
            // disposed renderer.
            Cleanup();
        }

        private void Cleanup()
        {
            if (btn != null)
            {
                btn.PerfomClickEvent -= button_PerfomClickEvent;
            }
            btn = null;

            if (gradientDrawable != null)
            {
                gradientDrawable.Dispose();
                gradientDrawable = null;
            }

            if (buttonDrawable != null)
            {
                buttonDrawable.Dispose();
                buttonDrawable = null;
            }

            if (bg != null)
            {
                bg.Dispose();
                bg = null;
            }
        }

        /// <summary>
        /// Unrecognised alignment values map to NoGravity, which adds no bits when OR-ed with the
        /// vertical flags.
        /// </summary>
        private GravityFlags GetXGravityFlags(TextAlignment alignment)
        {
            switch (alignment)
            {
                case TextAlignment.Start:
                    return GravityFlags.Start;
                case TextAlignment.Center:
                    return GravityFlags.CenterHorizontal;
                case TextAlignment.End:
                    return GravityFlags.End;
                default:
                    return GravityFlags.NoGravity;
            }
        }

        /// <summary>
        /// Vertical counterpart: Start means top and End means bottom.
        /// </summary>
        private GravityFlags GetYGravityFlags(TextAlignment alignment)
        {
            switch (alignment)
            {
                case TextAlignment.Start:
                    return GravityFlags.Top;
                case TextAlignment.Center:
                    return GravityFlags.CenterVertical;
                case TextAlignment.End:
                    return GravityFlags.Bottom;
                default:
                    return GravityFlags.NoGravity;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Clearing the native background's pixels leaves only the layers set later by
                // SetBackground or OnDrawForeground visible.
                Control.Background.SetColorFilter(Android.Graphics.Color.Transparent, PorterDuff.Mode.Clear);
                Control.Gravity = GravityFlags.Center;
                // List buttons are left non-focusable, so they never receive the focus tint in
                // ButtonDrawable.
                Control.Focusable = !(e.NewElement is MiracleListButton);

                btn = (MiracleButton)e.NewElement;
                var xAlign = GetXGravityFlags(btn.XAlign);
                var yAlign = GetYGravityFlags(btn.YAlign);
                // OR-ing the two axes replaces the Center set above. For example, XAlign Start
                // with YAlign End gives Start|Bottom, and Center/Center gives
                // CenterHorizontal|CenterVertical.
                Control.Gravity = xAlign | yAlign;

                if (btn != null)
                {
                    btn.PerfomClickEvent += button_PerfomClickEvent;
                }

                SetFont(btn);
                SetBackground();
            }
        }

        /// <summary>
        /// Forwards a click request from shared code to the native view, so the normal native click
        /// handling runs as if the user tapped.
        /// </summary>
        private void button_PerfomClickEvent(object sender, EventArgs e)
        {
            if (Control != null)
            {
                Control.PerformClick();
            }
        }

        /// <summary>
        /// Falls back to Element when no button is passed, as the property-change path does. If
        /// FontTypeFace is null, the native typeface is left untouched. Bold is checked before
        /// Italic and returns, so Bold|Italic ends up bold only, and both styles replace the loaded
        /// font with Typeface.Create by family name.
        /// </summary>
        private void SetFont(MiracleButton lbl = null)
        {
            lbl = lbl == null ? Element as MiracleButton : lbl;
            string fontName = lbl.FontTypeFace;
            if (fontName == null)
            {
                return;
            }

            if (Control != null)
            {
                var fnt = DroidFontManager.GetFont(Context, fontName);

                if (Control.Typeface != fnt)
                {
                    Control.Typeface = fnt;
                }

                if (lbl.FontAttributes.HasFlag(FontAttributes.Bold))
                {
                    Control.Typeface = Typeface.Create(fontName, TypefaceStyle.Bold);
                    return;
                }

                if (lbl.FontAttributes.HasFlag(FontAttributes.Italic))
                {
                    Control.Typeface = Typeface.Create(fontName, TypefaceStyle.Italic);
                    return;
                }
            }
        }

        /// <summary>
        /// Font-related changes re-apply the typeface, and a background image change reloads the
        /// image. Nothing runs once btn has been cleared.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (btn == null)
            {
                return;
            }

            if (e.PropertyName == MiracleButton.BackgroundImageSourceProperty.PropertyName)
            {
                SetBackground();
            }

            if (e.PropertyName == MiracleButton.FontTypeFaceProperty.PropertyName)
            {
                SetFont();
                return;
            }

            if (e.PropertyName == Button.TextProperty.PropertyName)
            {
                SetFont();
                return;
            }

            if (e.PropertyName == Button.TextColorProperty.PropertyName)
            {
                SetFont();
                return;
            }
        }

        /// <summary>
        /// Acts only when an image source is set, so clearing the source leaves the current
        /// background in place. The callback re-checks btn and Control because the load finishes
        /// later, possibly after disposal.
        /// </summary>
        private void SetBackground()
        {
            if (btn != null)
            {
                if (btn.BackgroundImageSource != null)
                {
                    LoadBitmapAsync(btn.BackgroundImageSource, bitmap =>
                    {
                        if (btn != null)
                        {
                            if (Control != null)
                            {
                                buttonDrawable = new ButtonDrawable(Context, new BitmapDrawable(Context.Resources, bitmap));
                                LayerDrawable layerList;
                                if (gradientDrawable != null)
                                {
                                    layerList = new LayerDrawable(new Drawable[] { buttonDrawable, gradientDrawable });
                                }
                                else
                                {
                                    layerList = new LayerDrawable(new Drawable[] { buttonDrawable });
                                }

                                Control.SetBackground(layerList);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Skipped until the element has a positive size. A border is built only when BorderWidth
        /// is positive, the color is not Default and this size has not been drawn yet.
        /// </summary>
        public override void OnDrawForeground(Canvas canvas)
        {
            base.OnDrawForeground(canvas);

            if (btn.Width > 0 && btn.Height > 0)
            {
                if (btn.BorderWidth > 0 && btn.BorderColor != Xamarin.Forms.Color.Default && !(isDrawn))
                {
                    // The width is doubled before rounding. For example, BorderWidth 1.5 gives 3.0
                    // and a 3 px stroke, while 1.25 gives 2.5, which Math.Round's default to-even
                    // rounding turns into 2.
                    var borderWidth = (float)btn.BorderWidth * 2;
                    // Set before building, so further draw passes at this size leave the
                    // background alone.
                    isDrawn = true;

                    if (gradientDrawable != null)
                    {
                        gradientDrawable.Dispose();
                        gradientDrawable = null;
                    }
                    gradientDrawable = new GradientDrawable();
                    gradientDrawable.SetShape(ShapeType.Rectangle);
                    gradientDrawable.SetColor(((VisualElement)Element).BackgroundColor.ToAndroid());
                    gradientDrawable.SetStroke((int)Math.Round(borderWidth), Element.BorderColor.ToAndroid());
                    gradientDrawable.SetCornerRadius(Element.BorderRadius);

                    LayerDrawable layerList;
                    if (buttonDrawable != null)
                    {
                        layerList = new LayerDrawable(new Drawable[] { buttonDrawable, gradientDrawable });
                    }
                    else
                    {
                        // The first capture holds the native background. Later, Control.Background
                        // is the LayerDrawable set below, so caching once keeps that layer from
                        // being wrapped again.
                        if (bg == null)
                        {
                            bg = Control.Background;
                        }

                        layerList = new LayerDrawable(new Drawable[] { bg, gradientDrawable });
                    }

                    Control.SetBackground(layerList);
                }
            }
        }

        /// <summary>
        /// Any size change forces the border layer to be rebuilt on the next foreground pass.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            isDrawn = false;
        }

        /// <summary>
        /// Because this is async void, exceptions from the load are not seen by SetBackground.
        /// onComplete runs after the await with whatever bitmap the handler returned.
        /// </summary>
        private async void LoadBitmapAsync(ImageSource source, Action<Bitmap> onComplete)
        {
            Bitmap btm = await Utils.GetHandler(source).LoadImageAsync(source, Context);
            onComplete(btm);
        }

        /// <summary>
        /// The same drawable is registered for both enabled and disabled states, so the image shows
        /// either way, and OnStateChange adds the pressed and focus tint.
        /// </summary>
        public class ButtonDrawable : StateListDrawable
        {
            public ButtonDrawable(Context c, Drawable drawable)
            {
                this.AddState(new[] { -Android.Resource.Attribute.StateEnabled }, drawable);
                this.AddState(new[] { Android.Resource.Attribute.StateEnabled }, drawable);
            }

            /// <summary>
            /// Scans the state array and stops at the first focused or pressed entry, then overlays
            /// black with SrcAtop. A pressed entry gives alpha 100 and a focused entry gives alpha
            /// 200, so order decides: {pressed, focused} gives 100 and {focused, pressed} gives
            /// 200. With neither state present, the filter is cleared.
            /// </summary>
            protected override bool OnStateChange(int[] states)
            {
                bool focusSetted = false;
                bool pressedSetted = false;
                var normalFilter = Android.Graphics.Color.Argb(0, 0, 0, 0);

                foreach (var state in states)
                {
                    if (state == Android.Resource.Attribute.StateFocused)
                    {
                        if (!pressedSetted)
                        {
                            normalFilter.A = 200;
                            focusSetted = true;
                        }
                    }

                    if (state == Android.Resource.Attribute.StatePressed)
                    {
                        normalFilter.A = 100;
                        focusSetted = true;
                        pressedSetted = true;
                    }

                    if (focusSetted)
                    {
                        break;
                    }
                }

                if (focusSetted)
                {
                    SetColorFilter(normalFilter, PorterDuff.Mode.SrcAtop);
                }
                else
                {
                    ClearColorFilter();
                }

                // The base call still lets StateListDrawable choose its layer for the new states.
                return base.OnStateChange(states);
            }
        }
    }
}
