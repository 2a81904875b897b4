/*
 * Renders MiracleEditor on Android. On attach it applies font, alignment, text and placeholder
 * colours and background, and drops key input when IsEditable is false. It hooks a touch handler
 * that only logs short horizontal swipes. Named property changes reapply their styling. Each
 * change also enforces MinimumHeightRequest. A text change resizes the height to the measured
 * text, capped by MaximumHeight; GetHeight measures that text in a throwaway TextView.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MiracleEditor), typeof(BraraTor.Droid.UI.Renderers.MiracleEditorRenderer))]
namespace BraraTor.Droid.UI.Renderers {
    public class MiracleEditorRenderer : EditorRenderer {
        /// <summary>
        /// Swipe threshold in pixels; shorter horizontal moves are logged.
        /// </summary>
        const int MIN_DISTANCE = 10;

        /// <summary>
        /// Position of the last Down and of the latest Up, Move or Cancel event.
        /// </summary>
        private float downX, downY, upX, upY;

        public MiracleEditorRenderer (Context context) : base (context) { }

        protected override void Dispose (bool disposing) {
            base.Dispose (disposing);
            // Unhooks the touch handler after base disposal.
            Cleanup ();
        }

        private void Cleanup () {
            this.Touch -= HandleTouch;
        }

        protected override void OnElementChanged (ElementChangedEventArgs<Editor> e) {
            base.OnElementChanged (e);
            MiracleEditor view = (MiracleEditor)Element;

            if (view != null) {
                SetFont (view);
                SetTextAlignment (view);
                SetBorder (view);
                SetTextColor (view);
                SetPlaceholderTextColor (view);
            }

            // Touch is subscribed on first attach (no old element) and removed when the element
            // goes away.
            if (e.NewElement == null) {
                this.Touch -= HandleTouch;
            }
            if (e.OldElement == null) {
                this.Touch += HandleTouch;
            }
            if (Control != null && view != null) {
                if (view.BackgroundColor != Xamarin.Forms.Color.Default) {
                    Control.SetBackgroundColor (view.BackgroundColor.ToAndroid ());
                }

                if (view.IsEditable == false) {
                    // With no KeyListener the editor no longer accepts typed input; this is only
                    // checked at attach.
                    Control.KeyListener = null;
                }
            }
        }

        private void HandleTouch (object sender, Android.Views.View.TouchEventArgs e) {
            // Handle the types of touch events
            switch (e.Event.Action) {
                case MotionEventActions.Down:
                    // Save the X,Y coordinates
                    downX = e.Event.GetX ();
                    downY = e.Event.GetY ();
                    break;

                case MotionEventActions.Cancel:
                case MotionEventActions.Up:
                case MotionEventActions.Move:
                    {
                        upX = e.Event.GetX ();
                        upY = e.Event.GetY ();

                        // Positive deltaX means movement to the left. Example: down 100, up 95
                        // gives 5, which is horizontal if |deltaY| < 5 but not over 10, so it is
                        // logged; longer swipes cause no action.
                        float deltaX = downX - upX;
                        float deltaY = downY - upY;

                        // Horizontal Swipe?
                        if (Math.Abs (deltaX) > Math.Abs (deltaY)) {
                            if (!(Math.Abs (deltaX) > MIN_DISTANCE)) {
                                Log.Info ("MiracleEntry", "Horizontal Swipe was only " +
                                          Math.Abs (deltaX) + " long, need at least " +
                                          MIN_DISTANCE);
                            }
                        }
                        break;
                    }
            }
        }

        protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged (sender, e);
            MiracleEditor view = (MiracleEditor)Element;

            // Runs on every property change, raising the height back to the minimum request when
            // the editor is shorter.
            if (view.MinimumHeightRequest > 0 && view.Height < view.MinimumHeightRequest) {
                view.HeightRequest = view.MinimumHeightRequest;
            }

            // These literal names must match MiracleEditor's property names or the change is
            // ignored.
            switch (e.PropertyName) {
                case "Font":
                    SetFont (view);
                    break;

                case "TextColor":
                    SetTextColor (view);
                    break;

                case "PlaceholderTextColor":
                    SetPlaceholderTextColor (view);
                    break;

                case "HorizontalTextAlignment":
                    SetTextAlignment (view);
                    break;
            }

            /* text change */
            if (e.PropertyName == Entry.TextProperty.PropertyName) {

                if (view.MinimumHeightRequest > 0) {
                    // Measures with the control's text size minus 9 px and its width minus 270 px;
                    // resizing only happens when a minimum height is set.
                    int height = GetHeight (Control.Context, Element.Text, (int)Control.TextSize - 9, Control.Width - 270);

                    // Growing: the measured height is used unless MaximumHeight is non-negative
                    // and not above it, then MaximumHeight is used. Example: max 200, measured 250
                    // gives 200; max -1 gives 250.
                    if (height > view.Height) {
                        if (view.MaximumHeight < 0 || height < view.MaximumHeight) {
                            view.HeightRequest = height;
                        } else {
                            view.HeightRequest = view.MaximumHeight;
                        }
                    } else if (height < view.Height && height > view.MinimumHeightRequest) {
                        view.HeightRequest = height;
                    }
                }
            }
        }

        public static int GetHeight (Context context, string text, int textSize, int deviceWidth) {
            var textView = new TextView (context) {
                Text = text
            };

            textView.SetTextSize (ComplexUnitType.Px, textSize);
            // AtMost width lets the text wrap within deviceWidth; Unspecified height lets it take
            // as many lines as it needs.
            int widthMeasureSpec = MeasureSpec.MakeMeasureSpec (deviceWidth, MeasureSpecMode.AtMost);
            int heightMeasureSpec = MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified);
            textView.Measure (widthMeasureSpec, heightMeasureSpec);
            return textView.MeasuredHeight;
        }

        private void SetBorder (MiracleEditor view) {
        }

        private void SetTextAlignment (MiracleEditor view) {
            switch (view.HorizontalTextAlignment) {
                case TextAlignment.Center:
                    // Center centres both axes; Start and End also centre vertically.
                    Control.Gravity = GravityFlags.Center;
                    break;

                case TextAlignment.Start:
                    Control.Gravity = Android.Views.GravityFlags.Start | Android.Views.GravityFlags.CenterVertical;
                    break;

                case TextAlignment.End:
                    Control.Gravity = Android.Views.GravityFlags.End | Android.Views.GravityFlags.CenterVertical;
                    break;
            }
        }

        private void SetFont (MiracleEditor view) {
            if (view.Font != Xamarin.Forms.Font.Default) {
                Control.TextSize = view.Font.ToScaledPixel ();
                Control.Typeface = view.Font.ToExtendedTypeface (Context);

                // Bold wins over Italic because of the early return.
                if (view.Font.FontAttributes.HasFlag (FontAttributes.Bold)) {
                    Control.Typeface = Typeface.Create (view.Font.FontFamily, TypefaceStyle.Bold);
                    return;
                }

                if (view.Font.FontAttributes.HasFlag (FontAttributes.Italic)) {
                    Control.Typeface = Typeface.Create (view.Font.FontFamily, TypefaceStyle.Italic);
                    return;
                }
            }
        }

        private void SetTextColor (MiracleEditor view) {
            if (view.TextColor != Xamarin.Forms.Color.Default) {
                Control.SetTextColor (view.TextColor.ToAndroid ());
            }
        }

        private void SetPlaceholderTextColor (MiracleEditor view) {
            if (view.PlaceholderTextColor != Xamarin.Forms.Color.Default) {
                Control.SetHintTextColor (view.PlaceholderTextColor.ToAndroid ());
            }
        }
    }
}
