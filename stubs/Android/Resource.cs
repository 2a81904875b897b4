// Stands in for the Android host: Mono.Android's Android.Resource, the framework's resource ids (android.R)
// that BraraTor.Droid uses, with their values in the platform.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int ProgressBarStyle = 16842871;
            public const int ProgressBarStyleHorizontal = 16842872;
            public const int StateEnabled = 16842910;
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
            public const int StateSelected = 16842913;
        }

        public sealed class Id
        {
            public const int Content = 16908290;
        }

        public sealed class Layout
        {
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleSpinnerItem = 17367048;
        }
    }
}
