/*
 * Renders a MiraclePagerView on Android as a vertical LinearLayout with a header container on top
 * and a MiracleNativePager filling the rest. The nested MiraclePagerAdapter creates a Forms
 * renderer for every child page when it is built and attaches those native views as the pager asks
 * for them. Navigation flows both ways: a pager page change writes SelectedPage and moves the
 * dropdown selector, a selector pick sets the pager's CurrentItem, and a SelectedPage change moves
 * the pager. The selector is a PagerTabStrip inside the pager or a Spinner in the header, rebuilt
 * when SelectorStyle changes, and its measured height is published through HeaderBounds.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Util;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using System;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;
using BraraTor.UI.Controls;
using BraraTor.Droid.UI.Renderers.Support.PagerView;
using BraraTor.Droid.UI.Renderers.Support;

[assembly: ExportRenderer(typeof(MiraclePagerView), typeof(BraraTor.Droid.UI.Renderers.MiraclePagerViewRenderer))]
namespace BraraTor.Droid.UI.Renderers {
	public class MiraclePagerViewRenderer : ViewRenderer<MiraclePagerView, LinearLayout> {
		/// <summary>
		/// Root view handed to SetNativeControl; holds selectorContainer above the pager.
		/// </summary>
		private LinearLayout container;
		private MiracleNativePager pager;
		/// <summary>
		/// The current Spinner in Select style; null for TabView, for None, or when there are no
		/// titles.
		/// </summary>
		private Android.Views.View selector;
		private LinearLayout selectorContainer;

		public MiraclePagerViewRenderer (Context context) : base (context) {
		}

		/// <summary>
		/// Filled by RenderPages and passed to the adapter, which keeps this same page list.
		/// </summary>
		List<Xamarin.Forms.View> pages  = new List<Xamarin.Forms.View> ();
		List<string>             titles = new List<string> ();

		private PagerAdapter adapter;
		private bool         allowSwipe = true;

		protected override void Dispose (bool disposing) {
			base.Dispose (disposing);
			Cleanup ();
		}

		/// <summary>
		/// Releases the adapter first, then unhooks event handlers, then drops the native views;
		/// each step checks for null so Cleanup may run more than once.
		/// </summary>
		private void Cleanup () {
			if (adapter != null) {
				adapter.Dispose ();
				adapter = null;
			}

			if (selector != null) {
				if (selector is Spinner) {
					(selector as Spinner).ItemSelected -= selector_ItemSelected;
				}
			}

			if (pager != null) {
				pager.PageSelected -= pager_PageSelected;
			}

			// The views may still be null when the renderer is disposed before OnElementChanged
			// built them, or after an earlier Cleanup.
			selectorContainer?.Dispose ();
			selectorContainer = null;

			selector = null;

			pager?.Dispose ();
			pager = null;

			container?.Dispose ();
			container = null;

			// The lists are replaced with empty ones so a later RenderPages on this instance can
			// fill them again.
			pages.Clear ();
			pages = new List<Xamarin.Forms.View> ();

			titles.Clear ();
			titles = new List<string> ();
		}

		protected override void OnElementChanged (ElementChangedEventArgs<MiraclePagerView> e) {
			base.OnElementChanged (e);

			// A new element gets a whole new native tree, so everything built for the old one is
			// released first.
			if (e.OldElement != null) {
				Cleanup ();
			}

			if (e.NewElement != null) {
				container             = new LinearLayout (Context);
				container.Orientation = Orientation.Vertical;

				pager             = new MiracleNativePager (Context);
				pager.SwipeLocked = !allowSwipe;

				selectorContainer = new LinearLayout (Context);

				var selectorLayoutParams = new LinearLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
				container.AddView (selectorContainer, selectorLayoutParams);

				var pagerLayoutParams = new LinearLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent);
				// With MatchParent height and weight 1 the pager takes all the height left below
				// the WrapContent header.
				pagerLayoutParams.Weight = 1;
				container.AddView (pager, pagerLayoutParams);

				// The steps below depend on this order: the native control exists before SetWidth
				// checks Control, the selector exists before GetHeaderHeight measures it, and
				// RenderPages sets the adapter before SetSelectedPage moves the pager.
				SetNativeControl (container);

				SetSelector ();

				RenderPages ();

				SetWidth ();

				SetAllowSwipe ();
				SetLazyLoadPages ();

				SetSelectedPage ();
			}
		}

		/// <summary>
		/// Keeps the Spinner, if any, on the page the pager moved to, then records that page on the
		/// element.
		/// </summary>
		void pager_PageSelected (object sender, ViewPager.PageSelectedEventArgs e) {
			if (Element != null) {
				if (selector != null) {
					if (selector is Spinner) {
						(selector as Spinner).SetSelection (e.Position);
					}
				}
			}

			Element.SelectedPage = e.Position;
		}

		/// <summary>
		/// A Spinner pick moves the pager; the pager's own PageSelected then writes SelectedPage.
		/// </summary>
		void selector_ItemSelected (object sender, AdapterView.ItemSelectedEventArgs e) {
			pager.CurrentItem = e.Position;
			System.Console.WriteLine ("Current Item Selected Page: " + e.Position);
		}

		protected override void OnElementPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged (sender, e);

			if (e.PropertyName == VisualElement.WidthProperty.PropertyName) {
				SetWidth ();
			} else if (e.PropertyName == VisualElement.HeightProperty.PropertyName) {
				SetHeight ();
			} else if (e.PropertyName == MiraclePagerView.SelectedPageProperty.PropertyName) {
				SetSelectedPage ();
			} else if (e.PropertyName == MiraclePagerView.AllowSwipeProperty.PropertyName) {
				SetAllowSwipe ();
			} else if (e.PropertyName == MiraclePagerView.LazyLoadPagesProperty.PropertyName) {
				SetLazyLoadPages ();
			} else if (e.PropertyName == MiraclePagerView.SelectorStyleProperty.PropertyName) {
				SetSelector ();
			}
		}

		private void SetAllowSwipe () {
			var newElement = Element;
			allowSwipe        = newElement.AllowSwipe;
			pager.SwipeLocked = !allowSwipe;
		}

		private void SetLazyLoadPages () { }

		/// <summary>
		/// Rebuilds the header from scratch: unhooks the old Spinner, empties selectorContainer and
		/// strips any PagerTabStrip from the pager, then builds the selector for the style. The
		/// local titles list copies Element.Titles and stays empty for style None or no titles, in
		/// which case no selector is made and the header is hidden.
		/// </summary>
		private void SetSelector () {
			var titles = new List<string> ();
			if (Element != null && Element.Titles != null && Element.SelectorStyle != MiraclePagerView.PagerSelectorStyle.None) {
				var t1 = Element.Titles;
				foreach (var item in t1) {
					titles.Add (item);
				}
			}

			if (selector != null) {
				if (selector is Spinner) {
					(selector as Spinner).ItemSelected -= selector_ItemSelected;
				}
			}

			selectorContainer.RemoveAllViews ();
			selectorContainer.Visibility = ViewStates.Visible;
			// Walks children from the end because RemoveViewAt shifts the indexes of later
			// children.
			for (int i = pager.ChildCount - 1; i >= 0; i--) {
				if (pager.GetChildAt (i) is PagerTabStrip) {
					pager.RemoveViewAt (i);
				}
			}

			selector = null;
			if (titles.Count > 0) {
				switch (Element.SelectorStyle) {
				// The tab strip goes into the pager at the top, not into selectorContainer, with
				// the element's text and background colors; selector stays null.
				case MiraclePagerView.PagerSelectorStyle.TabView:
					selector = null;
					pager.Id = ViewIdGenerator.GenerateViewId ();

					var tabs = new PagerTabStrip (Context);

					var tabLayoutParams = new ViewPager.LayoutParams ();
					tabLayoutParams.Width  = LayoutParams.MatchParent;
					tabLayoutParams.Height = LayoutParams.WrapContent;
					tabLayoutParams.Gravity = (int) GravityFlags.Top;

					((PagerTitleStrip) tabs).SetTextColor (Element.TextColor.ToAndroid ().ToArgb ());
					tabs.SetBackgroundColor (Element.BackgroundColor.ToAndroid ());

					pager.AddView (tabs, tabLayoutParams);
					break;

				// Any other style, Select included, gets a dropdown Spinner over the titles, which
				// is added to selectorContainer below.
				default:

					var spinner = new Spinner (Context, SpinnerMode.Dropdown);
					var adapter = new ArrayAdapter (Context, Android.Resource.Layout.SimpleSpinnerItem, titles);
					adapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);

					spinner.Adapter        =  adapter;
					spinner.ItemSelected += selector_ItemSelected;

					selector = spinner;
					break;
				}
			}

			if (selector != null) {
				if (selector is Spinner) {
					var spinnerLayoutParams = new LinearLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
					spinnerLayoutParams.Gravity =  GravityFlags.Right;
					selectorContainer.AddView (selector, spinnerLayoutParams);
				}
			} else {
				selectorContainer.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Returns the measured header height: the pager's first child for TabView, the Spinner for
		/// Select, otherwise 0. Before a measure pass MeasuredHeight is 0.
		/// </summary>
		private int GetHeaderHeight () {
			switch (Element.SelectorStyle) {
			case MiraclePagerView.PagerSelectorStyle.TabView:

				if (pager != null && pager.GetChildAt (0) != null) {
					return pager.GetChildAt (0).MeasuredHeight;
				}

				break;
			case MiraclePagerView.PagerSelectorStyle.Select:

				if (selector != null) {
					return selector.MeasuredHeight;
				}

				break;
			}

			return 0;
		}

		/// <summary>
		/// Moves the pager only for a non-negative page that differs from the current one, with
		/// smooth scroll off so it jumps; an empty Children list leaves it alone.
		/// </summary>
		private void SetSelectedPage () {
			if (Element != null) {
				if (pager != null) {
					if (Element.Children.Count > 0) {
						if (Element.SelectedPage >= 0) {
							if (Element.SelectedPage != pager.CurrentItem) {
								pager.SetCurrentItem (Element.SelectedPage, false);
								System.Console.WriteLine ("SetCurrentItem: " + Element.SelectedPage + " pager.CurrentItem: " + pager.CurrentItem);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Publishes a header rectangle at the origin, as wide as the element and as tall as
		/// GetHeaderHeight; skipped until the width is positive.
		/// </summary>
		private void SetWidth () {
			if (Control != null) {
				var newElement = Element;

				if (newElement.Width > 0) {
					Element.HeaderBounds = new Rectangle (0, 0, newElement.Width, GetHeaderHeight ());
				}
			}
		}

		/// <summary>
		/// Same rectangle as SetWidth, recomputed once the height is positive.
		/// </summary>
		private void SetHeight () {
			if (Control != null) {
				var newElement = Element;

				if (newElement.Height > 0) {
					Element.HeaderBounds = new Rectangle (0, 0, newElement.Width, GetHeaderHeight ());
				}
			}
		}

		/// <summary>
		/// Pairs each child with the title at the same index, then hands both lists to a new
		/// adapter and hooks the pager events.
		/// </summary>
		private void RenderPages () {
			pages.Clear ();
			titles.Clear ();

			if (Element != null && Element.Children != null) {
				for (int i = 0; i < Element.Children.Count; i++) {
					// Element.Titles must have at least as many entries as Children, or indexing
					// throws. A page without an AutomationId takes its title as one (it can be set only once).
					if (Element.Children [i].AutomationId == null)
						Element.Children [i].AutomationId = Element.Titles [i];
					pages.Add (Element.Children [i]);
					titles.Add (Element.Titles [i]);
				}

				pager.Adapter        =  adapter = new MiraclePagerAdapter (Context, Element, pages, titles);
				pager.PageSelected   += pager_PageSelected;

				pager.PageScrollStateChanged += Pager_PageScrollStateChanged;
				pager.PageScrolled += Pager_PageScrolled;
			}
		}

		void Pager_PageScrolled (object sender, ViewPager.PageScrolledEventArgs e) {

		}

		void Pager_PageScrollStateChanged (object sender, ViewPager.PageScrollStateChangedEventArgs e) {

		}

		/// <summary>
		/// PagerAdapter whose page renderers are built once in the constructor and kept; pages are
		/// attached and detached, but renderers are disposed only with the adapter.
		/// </summary>
		internal class MiraclePagerAdapter : PagerAdapter {
			MiraclePagerView pagerView;
			Context context;

			List<Xamarin.Forms.View> views;

			Java.Lang.ICharSequence [] titles;

			RendererdView [] renderedViews;

			private class RendererdView {
				public Android.Views.View View { get; set; }

				public IVisualElementRenderer Renderer { get; set; }
			}

			public MiraclePagerAdapter (Context context, MiraclePagerView pagerView, List<Xamarin.Forms.View> views, List<string> titles) {
				this.views     = views;
				// Titles become Java character sequences once, for GetPageTitleFormatted.
				this.titles    = CharSequence.ArrayFromStringArray (titles.ToArray ());
				this.context   = context;
				this.pagerView = pagerView;

				renderedViews = new RendererdView [views.Count];

				for (int i = 0; i < views.Count; i++) {
					// Each page is rendered at once, so every native view exists before the pager
					// shows any page.
					var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext (views [i], context);
					var view     = renderer.View;

					renderedViews [i] = new RendererdView {
						View     = view,
						Renderer = renderer
					};
				}
			}

			public override int Count {
				get {
					if (views != null) {
						return views.Count;
					}

					return 0;
				}
			}

			public override Java.Lang.Object InstantiateItem (Android.Views.ViewGroup container, int position) {
				// A position past the end returns null.
				if (position < views.Count) {
					IVisualElementRenderer renderer = null;

					if (renderedViews [position] != null) {
						renderer = renderedViews [position].Renderer;
					}

					var nativeView = renderedViews [position].View;

					// An Android view can have only one parent, so a view still attached elsewhere
					// is detached first.
					if (nativeView.Parent != null) {
						Xamarin.Forms.Platform.Android.ViewExtensions.RemoveFromParent (nativeView);
					}

					container.JavaCast<ViewPager> ().AddView (nativeView);

					renderedViews [position] = new RendererdView {
						View     = nativeView,
						Renderer = renderer
					};

					// Lays out the Forms page now that its native view is in the pager.
					renderer.UpdateLayout ();

					return nativeView;
				}

				return null;
			}

			public override int GetItemPosition (Java.Lang.Object @object) {
				return System.Array.IndexOf (renderedViews, @object as Android.Views.View);
			}

			protected override void Dispose (bool disposing) {
				base.Dispose (disposing);

				if (renderedViews != null) {
					foreach (var v in renderedViews) {
						if (v != null) {
							v.Renderer.Dispose ();
						}
					}

					renderedViews.RemoveAll ();
					renderedViews = null;
				}
			}

			/// <summary>
			/// Only detaches the view; its renderer stays in renderedViews for the next
			/// InstantiateItem.
			/// </summary>
			public override void DestroyItem (Android.Views.ViewGroup container, int position, Java.Lang.Object @object) {
				container.JavaCast<ViewPager> ().RemoveView (@object as Android.Views.View);
			}

			/// <summary>
			/// InstantiateItem returns the native view itself as the page key, so identity is the
			/// test.
			/// </summary>
			public override bool IsViewFromObject (Android.Views.View view, Java.Lang.Object @object) {
				return view == @object;
			}

			public override Java.Lang.ICharSequence GetPageTitleFormatted (int position) {
				return titles [position];
			}
		}
	}
}
