// Stands in for the Android host: Mono.Android's Android.Views, Android.Views.InputMethods and Android.Widget.
// Plain: views hold their properties and children and raise their events; nothing is measured from pixels or
// drawn (a view measures to what its spec allows, a text view to its text at its text size); no soft keyboard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Text;
using Android.Util;

namespace Android.Views
{
    public interface IViewParent : IJavaObject
    {
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
        InsideInset = 0x1000000,
        OutsideOverlay = 0x2000000,
        OutsideInset = 0x3000000,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;

        public MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }

        public float GetX() => x;

        public float GetY() => y;
    }

    public interface IMenu : IJavaObject
    {
    }

    public interface IMenuItem : IJavaObject
    {
    }

    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public sealed class Display : Java.Lang.Object
    {
        /// <summary>The stand-in phone is held upright.</summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class View : Java.Lang.Object
    {
        int width, height;
        float alpha = 1;

        public View(Context context) { Context = context; }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources => Context.Resources;

        public virtual int Id { get; set; } = -1;

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewStates Visibility { get; set; }

        public float Alpha { get => alpha; set => alpha = value; }

        public bool Enabled { get; set; } = true;

        public bool Focusable { get; set; } = true;

        public Drawable Background { get; set; }

        public IViewParent Parent { get; internal set; }

        /// <summary>The stand-in's windows have no tokens.</summary>
        public Android.OS.IBinder WindowToken => null;

        public int Width => width;

        public int Height => height;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int MinimumWidth { get; private set; }

        public int MinimumHeight { get; private set; }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public void SetBackground(Drawable background) => Background = background;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        /// <summary>
        /// Padding is dropped in this stub; Android keeps it, gives it back through the padding
        /// getters and counts it when the view is measured and its content placed.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { }

        public void SetWillNotDraw(bool willNotDraw) { }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        /// <summary>A tap: the click listeners run; false when the view is disabled or nobody listens.</summary>
        public bool PerformClick()
        {
            // A disabled view gives false here without calling the click listeners; Android's
            // PerformClick does not look at Enabled and runs the listener whenever one is set.
            if (!Enabled || Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>A touch reaches the touch listeners first, then OnTouchEvent.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            if (Touch != null)
            {
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // A lone Up clicks here; on Android a click needs a press that began with a Down on a
            // clickable view, and a disabled clickable view still takes the touch and returns
            // true.
            if (Enabled && e.Action == MotionEventActions.Up)
                return PerformClick();
            return false;
        }

        /// <summary>The measured size is what the spec allows: its size when exact or at most, else the
        /// minimum (a text view measures its text).</summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var content = MeasureContent(MeasureSpec.GetSize(widthMeasureSpec));
            // Under an AtMost spec the default Android OnMeasure gives a plain view the spec's
            // whole size; this stub gives the wanted size capped at the spec's, as a wrap-content
            // view would be.
            MeasuredWidth = Resolve(widthMeasureSpec, Math.Max(MinimumWidth, content.Key));
            MeasuredHeight = Resolve(heightMeasureSpec, Math.Max(MinimumHeight, content.Value));
        }

        static int Resolve(int spec, int wanted)
        {
            switch (MeasureSpec.GetMode(spec))
            {
                case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(spec);
                case MeasureSpecMode.AtMost: return Math.Min(wanted, MeasureSpec.GetSize(spec));
                default: return wanted;
            }
        }

        internal virtual KeyValuePair<int, int> MeasureContent(int widthLimit) => new KeyValuePair<int, int>(0, 0);

        /// <summary>Places the view; a change of size reaches OnSizeChanged, then OnLayout runs.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldw = width, oldh = height;
            width = r - l;
            height = b - t;
            if (width != oldw || height != oldh)
                OnSizeChanged(width, height, oldw, oldh);
            // The changed flag is true in this stub only when the size differs; Android also
            // passes true when the view keeps its size and only moves.
            OnLayout(width != oldw || height != oldh, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        protected virtual void OnDraw(Canvas canvas) { }

        public virtual void OnDrawForeground(Canvas canvas) { }

        public virtual void OnWindowFocusChanged(bool hasWindowFocus) { }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));

            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => AddView(child, child.LayoutParameters);

        public virtual void AddView(View child, LayoutParams @params)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            if (@params != null)
                child.LayoutParameters = @params;
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (view != null && children.Remove(view))
                view.Parent = null;
        }

        public void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

        public void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public MarginLayoutParams(LayoutParams source) : base(source) { }
        }
    }

    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        long duration = 300;
        Java.Lang.IRunnable endAction;

        internal ViewPropertyAnimator(View view) { this.view = view; }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            this.duration = duration;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            endAction = runnable;
            return this;
        }

        /// <summary>The view takes the alpha at once (nothing is drawn in between); the end action that was
        /// set runs on the UI thread once the duration has passed.</summary>
        public ViewPropertyAnimator Alpha(float value)
        {
            view.Alpha = value;
            var end = endAction;
            endAction = null;
            if (end != null)
                System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(duration)).ContinueWith(_ => Host.Post(end.Run));
            return this;
        }
    }
}

namespace Java.Lang
{
    public class IllegalStateException : System.InvalidOperationException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        public float WeightSum { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }

            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum LayoutRules
    {
        Below = 3,
        AlignParentBottom = 12,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int w, int h) : base(w, h) { }

            public void AddRule(LayoutRules verb) => rules[verb] = -1;

            public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
        }
    }

    public class TextView : View
    {
        float textSize = 14 * 3f;

        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";

        public string Hint { get; set; }

        /// <summary>In pixels (scaled pixels times the density when set through TextSize).</summary>
        public float TextSize
        {
            get => textSize;
            set => textSize = value * DisplayMetrics.Screen.ScaledDensity;
        }

        public Typeface Typeface { get; set; } = Typeface.Default;

        public Color CurrentTextColor { get; private set; } = Color.Black;

        public Color CurrentHintTextColor { get; private set; } = Color.Gray;

        public GravityFlags Gravity { get; set; }

        public InputTypes InputType { get; set; }

        public Android.Text.Method.IKeyListener KeyListener { get; set; }

        public ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        public ActionMode.ICallback CustomInsertionActionModeCallback { get; set; }

        public void SetTextColor(Color color) => CurrentTextColor = color;

        public void SetHintTextColor(Color color) => CurrentHintTextColor = color;

        public void SetTextSize(ComplexUnitType unit, float size) =>
            textSize = unit == ComplexUnitType.Px ? size : size * (unit == ComplexUnitType.Sp ? DisplayMetrics.Screen.ScaledDensity : DisplayMetrics.Screen.Density);

        public void SetText(string text, BufferType type) => Text = text;

        /// <summary>
        /// The drawables are dropped in this stub; Android keeps them beside the text, and they
        /// count in the measured size.
        /// </summary>
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        public void SetShadowLayer(float radius, float dx, float dy, Color color) { }

        /// <summary>A line of text at the text size: characters half an em wide, lines 1.2 em high, wrapped at
        /// the width limit.</summary>
        internal override KeyValuePair<int, int> MeasureContent(int widthLimit)
        {
            var lines = (Text ?? "").Split('\n');
            var charWidth = Math.Max(1f, textSize / 2);
            var widest = lines.Max(l => l.Length) * charWidth;
            var perLine = widthLimit > 0 ? Math.Max(1, (int)(widthLimit / charWidth)) : int.MaxValue;
            var count = lines.Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
            return new KeyValuePair<int, int>((int)Math.Ceiling(Math.Min(widest, widthLimit > 0 ? widthLimit : widest)), (int)Math.Ceiling(count * textSize * 1.2f));
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Background = new StateListDrawable(); }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context) : base(context) { }

        /// <summary>
        /// A click leaves Checked as it is in this stub; Android's check box flips it in
        /// PerformClick before the click listeners run.
        /// </summary>
        public bool Checked { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);

        public void SetScaleType(ScaleType scaleType) { }

        public void SetAdjustViewBounds(bool adjustViewBounds) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }

            public static readonly ScaleType CenterInside = new ScaleType();
            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }

        public bool Indeterminate { get; set; }

        public int Progress { get; set; }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context) { }

        public Drawable Selector { get; set; }

        public int CheckedItemPosition { get; private set; } = -1;

        public void SetDrawSelectorOnTop(bool onTop) { }

        /// <summary>
        /// Any call sets the position here; Android ignores the call when the list has no choice
        /// mode, and in single choice a false for a row that is not checked leaves the checked row
        /// as it is.
        /// </summary>
        public void SetItemChecked(int position, bool value) => CheckedItemPosition = value ? position : -1;
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public enum SpinnerMode
    {
        Dialog = 0,
        Dropdown = 1,
    }

    public class Spinner : AdapterView
    {
        int selected = -1;

        public Spinner(Context context, SpinnerMode mode) : base(context) { }

        public ArrayAdapter Adapter { get; set; }

        public int SelectedItemPosition => selected;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>Selecting another item tells the ItemSelected listeners, as the spinner does on its next layout.</summary>
        public void SetSelection(int position)
        {
            if (position == selected || Adapter == null || position < 0 || position >= Adapter.Count)
                return;
            selected = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position));
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly IList objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            this.context = context;
            this.objects = objects;
        }

        public override int Count => objects.Count;

        public object GetItem(int position) => objects[position];

        public void SetDropDownViewResource(int resource) { }

        /// <summary>The item's view: a text view with the item's text (the item layout is a text view).</summary>
        public virtual View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(context);
            view.Text = objects[position]?.ToString();
            return view;
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>Show records the text in Host.Toasts.</summary>
    public sealed class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Host.Toasted(text);
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        /// <summary>No soft keyboard is shown here, so there is none to hide.</summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
