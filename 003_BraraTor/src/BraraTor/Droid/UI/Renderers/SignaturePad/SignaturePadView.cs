/*
 * Records finger strokes as lists of touch points and turns them into a bitmap on request.
 * OnTouchEvent starts a stroke on down and adds points on move and up. Points and LoadPoints
 * convert between those lists and a flat array. GetImage scales the recorded points into a new
 * bitmap, measuring the area through GetBounds as either the view's own size or the box around
 * every point. Clear empties the strokes, and both the clear label's click and LoadPoints call it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using PointF = System.Drawing.PointF;

namespace BraraTor.Droid.UI.Renderers.SignaturePad
{
    /// <summary>
    /// Native signature pad: each touch from down to up draws one stroke over the signature line,
    /// under a caption, a prompt and a clear label. Points lists the strokes' points with
    /// PointF.Empty between strokes, and LoadPoints reads them back the same way.
    /// </summary>
    public class SignaturePadView : RelativeLayout
    {
        /// <summary>
        /// Every stroke started since the last Clear, in drawing order; IsBlank and GetImage read
        /// only this list.
        /// </summary>
        private readonly List<List<PointF>> strokes = new List<List<PointF>>();
        /// <summary>
        /// The stroke receiving points until the finger lifts. It is null between touches, and also
        /// after Clear, so a touch already under way stops adding points.
        /// </summary>
        private List<PointF> currentStroke;
        private Color backgroundColor = Color.Transparent;
        private Color signatureLineColor;

        public SignaturePadView(Context context) : base(context)
        {
            Caption = new TextView(context);
            SignatureLine = new Android.Views.View(context);
            SignaturePrompt = new TextView(context) { Text = "X" };
            ClearLabel = new TextView(context) { Text = "Clear" };
            ClearLabel.Click += (sender, e) => Clear();
            // Must come after the line is created, since the setter paints SignatureLine at once.
            SignatureLineColor = Color.Gray;

            AddView(SignatureLine);
            AddView(SignaturePrompt);
            AddView(Caption);
            AddView(ClearLabel);
        }

        public TextView Caption { get; private set; }

        public Android.Views.View SignatureLine { get; private set; }

        public TextView SignaturePrompt { get; private set; }

        public TextView ClearLabel { get; private set; }

        public Color StrokeColor { get; set; } = Color.Black;

        public float StrokeWidth { get; set; } = 2f;

        /// <summary>
        /// The colour under the strokes in the images GetImage makes.
        /// </summary>
        public Color FillColor { get; set; } = Color.Transparent;

        public Color SignatureLineColor
        {
            get { return signatureLineColor; }
            set
            {
                signatureLineColor = value;
                SignatureLine.SetBackgroundColor(value);
            }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                SetBackgroundColor(value);
            }
        }

        public bool IsBlank
        {
            get { return strokes.Count == 0; }
        }

        public PointF[] Points
        {
            get
            {
                var points = new List<PointF>();
                foreach (var stroke in strokes)
                {
                    // A separator goes only between strokes, never first or last. Example: strokes
                    // [(1,1),(2,2)] and [(5,5)] give [(1,1),(2,2),Empty,(5,5)].
                    if (points.Count > 0)
                        points.Add(PointF.Empty);
                    points.AddRange(stroke);
                }
                return points.ToArray();
            }
        }

        public void LoadPoints(PointF[] points)
        {
            // Replaces what was drawn instead of adding to it. A run of separators makes no empty
            // strokes, since a stroke is only created at the next real point.
            Clear();
            List<PointF> stroke = null;
            foreach (var point in points)
            {
                if (point.IsEmpty)
                {
                    stroke = null;
                    continue;
                }
                if (stroke == null)
                    strokes.Add(stroke = new List<PointF>());
                stroke.Add(point);
            }
        }

        public void Clear()
        {
            strokes.Clear();
            currentStroke = null;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            var point = new PointF(e.GetX(), e.GetY());
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // Returning true on down claims the gesture, so the view receives the move and
                    // up events that follow.
                    strokes.Add(currentStroke = new List<PointF> { point });
                    return true;
                case MotionEventActions.Move:
                case MotionEventActions.Up:
                    // A move or up with no open stroke, as after Clear during a touch, is refused.
                    if (currentStroke == null)
                        return false;
                    currentStroke.Add(point);
                    if (e.Action == MotionEventActions.Up)
                        currentStroke = null;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The strokes at the pad's size, or cropped to the signature when shouldCrop is set.
        /// </summary>
        public Bitmap GetImage(bool shouldCrop, bool keepAspectRatio)
        {
            // Asking for the bounds' own size makes both scales 1, so points keep their positions
            // relative to the bounds.
            var bounds = GetBounds(shouldCrop);
            return GetImage(new SizeF(bounds.Width, bounds.Height), shouldCrop, keepAspectRatio);
        }

        /// <summary>
        /// The strokes scaled from the pad (or the signature, when shouldCrop is set) to the given
        /// size; keepAspectRatio scales both ways by the smaller factor.
        /// </summary>
        public Bitmap GetImage(SizeF size, bool shouldCrop, bool keepAspectRatio)
        {
            var bounds = GetBounds(shouldCrop);
            // Example: bounds of 200 by 100 and a requested size of 100 by 100 give scales of 0.5
            // and 1. With keepAspectRatio both become 0.5, so the drawing covers 100 by 50 from
            // the top left and FillColor shows below it.
            float scaleX = size.Width / bounds.Width;
            float scaleY = size.Height / bounds.Height;
            if (keepAspectRatio)
                scaleX = scaleY = Math.Min(scaleX, scaleY);

            // Rounding up keeps a fractional size from losing a pixel; for example, 99.2 wide
            // gives a 100-pixel bitmap.
            var image = Bitmap.CreateBitmap((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height), Bitmap.Config.Argb8888);
            var canvas = new Canvas(image);
            canvas.DrawColor(FillColor);
            // The line width follows the horizontal scale only.
            var paint = new Paint { Color = StrokeColor, StrokeWidth = StrokeWidth * scaleX };
            paint.SetStyle(Paint.Style.Stroke);
            foreach (var stroke in strokes)
            {
                // Points are joined in pairs, so a stroke of a single point draws nothing.
                for (int i = 1; i < stroke.Count; i++)
                    canvas.DrawLine((stroke[i - 1].X - bounds.X) * scaleX, (stroke[i - 1].Y - bounds.Y) * scaleY, (stroke[i].X - bounds.X) * scaleX, (stroke[i].Y - bounds.Y) * scaleY, paint);
            }
            return image;
        }

        private RectangleF GetBounds(bool shouldCrop)
        {
            var points = strokes.SelectMany(s => s).ToList();
            if (!shouldCrop || points.Count == 0)
                return new RectangleF(0, 0, Math.Max(1, Width), Math.Max(1, Height));

            // The box grows by half the stroke width on each side so the edges of the lines aren't
            // cut off. Example: x from 10 to 50 with width 2 gives left 9 and width 42.
            var half = StrokeWidth / 2;
            var left = points.Min(p => p.X) - half;
            var top = points.Min(p => p.Y) - half;
            return new RectangleF(left, top, Math.Max(1, points.Max(p => p.X) + half - left), Math.Max(1, points.Max(p => p.Y) + half - top));
        }
    }
}
