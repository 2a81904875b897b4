/*
 * Renders a MiraclePicker on Android as a dialog-mode Spinner and keeps the spinner position and
 * the element's SelectedIndex in step in both directions. The element's Items are copied into a
 * PickerAdapter. Whenever that collection changes, SetItems builds a fresh adapter styled from the
 * element's TextColor and Font, the spinner switches to it, and the old adapter is disposed.
 * PickerAdapter keeps every TextView it hands out, so color, size and typeface set later through
 * SetTextColor and SetFont also reach rows already drawn.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AColor = Android.Graphics.Color;
using Color = Xamarin.Forms.Color;
using Picker = Xamarin.Forms.Picker;
using ARect = Android.Graphics.Rect;
using Rectangle = Xamarin.Forms.Rectangle;
using BraraTor.UI.Controls;

namespace BraraTor.Droid.UI.Renderers {
	public class MiracleCustomPickerRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<MiraclePicker, Spinner> {
		private Spinner        spinner;
		private PickerAdapter  adapter;
		
		public MiracleCustomPickerRenderer (Context context) : base (context) {
		}

		/// <summary>
		/// Cleanup dereferences spinner and adapter, so it runs only while a spinner exists. It
		/// nulls both, so a second Dispose or a later null element skips it.
		/// </summary>
		protected override void Dispose (bool disposing) {
			base.Dispose (disposing);

			if (spinner != null) {
				Cleanup ();
			}
		}

		private void Cleanup () {
			// The handler is detached before disposal so no further selection events reach this
			// renderer.
			spinner.ItemSelected -= spinner_ItemSelected;

			spinner.Dispose ();
			adapter.Dispose ();

			spinner = null;
			adapter = null;
		}

		protected override void OnElementChanged (ElementChangedEventArgs<MiraclePicker> e) {
			base.OnElementChanged (e);

			// Stop listening to the previous element's list so its changes no longer rebuild this
			// renderer's adapter.
			if (e.OldElement != null) {
				((INotifyCollectionChanged) e.OldElement.Items).CollectionChanged -= Items_CollectionChanged;
			}

			if (e.NewElement == null && spinner != null) {
				Cleanup ();
			}

			if (e.NewElement != null) {
				spinner = new Spinner (Context, SpinnerMode.Dialog);
				
				spinner.ItemSelected += spinner_ItemSelected;

				SetNativeControl (spinner);

				// While no adapter exists yet, this call and SetFont below change nothing.
				// SetItems applies the same color and font to the adapter it builds.
				SetTextColor (e.NewElement);

				if (e.NewElement != null && e.NewElement.BackgroundColor != Color.Default) {
					Control.SetBackgroundColor (e.NewElement.BackgroundColor.ToAndroid ());
				}

				SetFont (e.NewElement);
				SetItems ();

				// A negative SelectedIndex is never passed to the spinner.
				if (e.NewElement.SelectedIndex >= 0) {
					spinner.SetSelection (e.NewElement.SelectedIndex);
				}

				((INotifyCollectionChanged) e.NewElement.Items).CollectionChanged += Items_CollectionChanged;
			}
		}

		private void Items_CollectionChanged (object sender, NotifyCollectionChangedEventArgs e) {
			if (spinner == null) {
				return;
			}

			// The old adapter is kept until the spinner holds the new one, then disposed; that
			// also disposes the TextViews it recorded.
			var oldAdapter = adapter;
			SetItems ();
			if (oldAdapter != null) {
				oldAdapter.Dispose ();
			}

			if (Element.SelectedIndex >= 0) {
				spinner.SetSelection (Element.SelectedIndex);
			}
		}

		void spinner_ItemSelected (object sender, AdapterView.ItemSelectedEventArgs e) {
			// Negative positions are ignored, and the element is written only when the index
			// differs, so a selection event for the index it already holds changes nothing.
			if (e.Position >= 0) {
				if (Element.SelectedIndex != e.Position) {
					Element.SelectedIndex = e.Position;
				}
			}
		}

		private void SetTextColor (MiraclePicker view) {
			if (view.TextColor != Color.Default) {
				Color newColor = view.TextColor;
				if (adapter != null) {
					adapter.TextColor = newColor.ToAndroid ();
				}
			}
		}

		private void SetFont (MiraclePicker view) {
			// Font.Default leaves the adapter's size and typeface as they are.
			if (view.Font != Font.Default) {						
				if (adapter != null) {
					adapter.TextSize = view.Font.ToScaledPixel ();
				}

				if (adapter != null) {
					adapter.Typeface = view.Font.ToExtendedTypeface (Context);
				}
			}
		}

		/// <summary>
		/// Needs spinner and Element to be set. Style is applied before the adapter reaches the
		/// spinner, so the first rows it draws already use it.
		/// </summary>
		private void SetItems () {
			// Built from a copy of Items; it is rebuilt whenever Items changes.
			adapter = new PickerAdapter (Context, Resource.Layout.support_simple_spinner_dropdown_item, Element.Items);

			if (Element.TextColor != Color.Default) {
				adapter.TextColor = Element.TextColor.ToAndroid ();
			}

			if (Element.Font != Font.Default) {
				adapter.TextSize = Element.Font.ToScaledPixel ();
				adapter.Typeface = Element.Font.ToExtendedTypeface (Context);
			}

			spinner.Adapter = adapter;
		}

		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged (sender, e);

			if (spinner != null && Element != null) {
				var view = Element;
				if (e.PropertyName == Picker.TextColorProperty.PropertyName) {
					SetTextColor (view);
				} else if (e.PropertyName == MiraclePicker.FontProperty.PropertyName) {
					SetFont (view);
				}
			}
		}
	}

	/// <summary>
	/// ArrayAdapter whose TextViews share one color, size and typeface; each view from GetView is
	/// kept in views so setting a property restyles it.
	/// </summary>
	public class PickerAdapter : ArrayAdapter {

		protected override void Dispose (bool disposing) {
			base.Dispose (disposing);

			Cleanup ();
		}

		private void Cleanup () {
			foreach (var v in views) {
				v.Dispose ();
			}

			views.Clear ();
			views = null;
		}

		private AColor textColor;

		public AColor TextColor {
			get {
				return textColor;
			}
			set {
				textColor = value;
				SetTextColor ();
			}
		}

		private float textSize;

		public float TextSize {
			get {
				return textSize;
			}
			set {
				textSize = value;
				SetTextSize ();
			}
		}

		private Typeface typeface;

		public Typeface Typeface {
			get {
				return typeface;
			}
			set {
				typeface = value;
				SetTypeface ();
			}
		}

		private List<TextView> views = new List<TextView> ();

		/// <summary>
		/// Items are copied into a new list, so later edits to the source list do not reach this
		/// adapter.
		/// </summary>
		public PickerAdapter (Context context, int itemId, IList<string> items) : base (context, itemId, new List<object> (items)) { }

		/// <summary>
		/// With a view given, only that one is styled; with none, every recorded view is.
		/// </summary>
		private void SetTextColor (TextView view = null) {
			foreach (var item in GetItems (view)) {
				item.SetTextColor (TextColor);
			}
		}

		private void SetTextSize (TextView view = null) {
			// A size of 0, the field's default, or a null typeface counts as unset and is skipped;
			// text color has no such check.
			if (TextSize > 0f) {
				foreach (var item in GetItems (view)) {
					item.TextSize = TextSize;
				}
			}
		}

		private void SetTypeface (TextView view = null) {
			if (Typeface != null) {
				foreach (var item in GetItems (view)) {
					item.Typeface = Typeface;
				}
			}
		}

		private List<TextView> GetItems (TextView view) {
			return view != null ? new List<TextView> () { view } : views;
		}

		/// <summary>
		/// The base adapter inflates or reuses the row; the result is recorded and given typeface,
		/// color and size before it is returned.
		/// </summary>
		public override Android.Views.View GetView (int position, Android.Views.View convertView, ViewGroup parent) {
			var v = base.GetView (position, convertView, parent) as TextView;

			views.Add (v);

			SetTypeface (v);
			SetTextColor (v);
			SetTextSize (v);

			return v;
		}
	}
}
