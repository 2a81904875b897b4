// Stands in for XLabs.Forms.Controls.Separator: a line view whose requested height is the spacing before, the line's
// thickness and the spacing after; the platform renderer draws it.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class Separator : View
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Separator), Color.Default);

        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(nameof(Thickness), typeof(double), typeof(Separator), 1.0, propertyChanged: UpdateRequestedSize);

        public static readonly BindableProperty SpacingBeforeProperty =
            BindableProperty.Create(nameof(SpacingBefore), typeof(double), typeof(Separator), 1.0, propertyChanged: UpdateRequestedSize);

        public static readonly BindableProperty SpacingAfterProperty =
            BindableProperty.Create(nameof(SpacingAfter), typeof(double), typeof(Separator), 1.0, propertyChanged: UpdateRequestedSize);

        public Separator()
        {
            UpdateRequestedSize(this, null, null);
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        public double SpacingBefore
        {
            get { return (double)GetValue(SpacingBeforeProperty); }
            set { SetValue(SpacingBeforeProperty, value); }
        }

        public double SpacingAfter
        {
            get { return (double)GetValue(SpacingAfterProperty); }
            set { SetValue(SpacingAfterProperty, value); }
        }

        /// <summary>
        /// Only HeightRequest is set, as for a horizontal line; XLabs' Separator also has an
        /// Orientation and sets the width instead when the line is vertical.
        /// </summary>
        private static void UpdateRequestedSize(BindableObject bindable, object oldValue, object newValue)
        {
            var separator = (Separator)bindable;
            separator.HeightRequest = separator.SpacingBefore + separator.Thickness + separator.SpacingAfter;
        }
    }
}
