using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using BraraTor.UI.Enums;
using BraraTor.UI.Pages.Models;
using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Pages.Base
{
	/// <summary>
	/// Represents a simple application page.
	/// </summary>
	public class MiracleContentPage : ContentPage, IDisposable
	{
		/// <summary>
		/// The content page logging instance.
		/// </summary>
		private static Logger log = Logger.GetInstance("MiracleContentPage");

		public static readonly BindableProperty BackgroundImageSourceProperty =
			BindableProperty.Create("BackgroundImageSource", typeof(ImageSource), typeof(MiracleContentPage), null, propertyChanged: null);

		public static readonly BindableProperty BackgroundImageStretchProperty =
			BindableProperty.Create("BackgroundImageStretch", typeof(Aspect), typeof(MiracleContentPage), Aspect.AspectFill);

		public static readonly BindableProperty BackgroundImageAlignProperty =
			BindableProperty.Create("BackgroundImageAlign", typeof(Alignment), typeof(MiracleContentPage), Alignment.Center);

		public static readonly BindableProperty BackgroundLetterBoxColorProperty =
			BindableProperty.Create("BackgroundLetterBoxColor", typeof(Color), typeof(MiracleContentPage), defaultValue: Color.Default);

		/// <summary>
		/// Flag shows if the MiracleContentPage was disposed
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Event triggered when the backbutton is pressed.
		/// </summary>
		public event EventHandler<PageEventArgs> BackButtonPressed;

		/// <summary>
		/// The context of this view and data model.
		/// </summary>
		/// <value>The context.</value>
		public Data.Bindings.PageContext PageContext { get; set; }

        /// <summary>
        /// The optional ID of this view
        /// </summary>
        public string PageID { get; set; }

        /// <summary>
        /// The optional app ID of this view
        /// </summary>
        public string AppID { get; set; }

		/// <summary>
		/// Aligns toolbaritems to left side on Android
		/// </summary>
		public bool AlignToolbarItemsLeft { get; set; }

		/// <summary>
		/// flag indicating if the page was shown
		/// </summary>
		public bool WasShown { get; set; }

		/// <summary>
		/// Current App Theme
		/// </summary>
		public AppTheme T
		{
			get { return AppTheme.Current; }
		}

		/// <summary>
		/// Background image for the content page
		/// </summary>
		public ImageSource BackgroundImageSource
		{
			get
			{
				return (ImageSource)GetValue(BackgroundImageSourceProperty);
			}
			set
			{
				SetValue(BackgroundImageSourceProperty, value);

				// Windows/iOS has no custom renderer - we have to do this
				if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
				{
					OnPropertyChanged(BackgroundImageSourceProperty.PropertyName);
				}
			}
		}

		/// <summary>
		/// How to stretch the background image for the content page
		/// </summary>
		public Aspect BackgroundImageStretch
		{
			get
			{
				return (Aspect)GetValue(BackgroundImageStretchProperty);
			}
			set
			{
				SetValue(BackgroundImageStretchProperty, value);

				// Windows/iOS has no custom renderer - we have to do this
				if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
				{
					OnPropertyChanged(BackgroundImageStretchProperty.PropertyName);
				}
			}
		}

		/// <summary>
		/// Where to align the background image on the content page
		/// </summary>
		public Alignment BackgroundImageAlign
		{
			get
			{
				return (Alignment)GetValue(BackgroundImageAlignProperty);
			}
			set
			{
				SetValue(BackgroundImageAlignProperty, value);

				// Windows/iOS has no custom renderer - we have to do this
				if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
				{
					OnPropertyChanged(BackgroundImageAlignProperty.PropertyName);
				}
			}
		}

		/// <summary>
		/// What color to use for letter boxing the content page background (empty space above/below image)
		/// </summary>
		public Color BackgroundLetterBoxColor
		{
			get
			{
				return ((Color)GetValue(BackgroundLetterBoxColorProperty));
			}
			set
			{
				SetValue(BackgroundLetterBoxColorProperty, value);

				// Windows/iOS has no custom renderer - we have to do this
				if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
				{
					OnPropertyChanged(BackgroundLetterBoxColorProperty.PropertyName);
				}
			}
		}

		/// <summary>
		/// Occurs before the page is appearing.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Once set, WasShown is never cleared by this class.
			WasShown = true;
		}

		/// <summary>
		/// Occurs before the page disappearing.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		public virtual void OnDestroy()
		{
		}

		/// <summary>
		/// Will be triggered when the backbutton is hardware pressed.
		/// </summary>
		/// <returns><c>true</c>, if backbutton was passed, <c>false</c> otherwise.</returns>
		protected override bool OnBackButtonPressed()
		{
			// The default of false lets the platform handle the back press when this page is not
			// on top of the stack.
			var overrideDone = false;

			// Only allow processing the back button if the view is the last in the navigation stack.
			if
			(
				Navigation.NavigationStack.Count > 0 &&
				this == Navigation.NavigationStack.Last()
			)
			{
				// Request to cancel closing through the page override "OnClosing".
				var cancelBackButton = OnClosing();
				
				// You can always use an event to the view as an alternative, but this is not the Xamarin way of working :-)
				if (!cancelBackButton && BackButtonPressed != null)
				{
					// The event is raised only when OnClosing did not cancel, and it passes the
					// page context, which may be null.
					BackButtonPressed(this, new PageEventArgs
					{
						Context = this.PageContext
					});
				}

				// Returning true tells the framework to keep the page open.
				overrideDone = cancelBackButton;
			}

			return overrideDone;
		}

		/// <summary>
		/// Return true if you want to cancel closing the page
		/// </summary>
		/// <returns><c>true</c>, if closing the page is cancelled, <c>false</c> otherwise.</returns>
		public virtual bool OnClosing(Action closeLater = null)
		{
			return false;
		}

		/// <summary>
		/// Closes the page
		/// </summary>
		/// <returns></returns>
		public virtual async Task Close()
		{
			// Close respects a cancellation from OnClosing, while CloseNow pops the page without
			// asking.
			if(!OnClosing())
			{
				await CloseNow();
			}
		}

		/// <summary>
		/// Closes the page no matter what
		/// </summary>
		/// <returns></returns>
		public virtual async Task CloseNow()
		{
			// This pops whatever page is on top of the navigation stack, not necessarily this
			// page.
			await Navigation.PopAsync();
		}

		/// <summary>
		/// To dispose the resources of this page context object internally.
		/// <br/>
		/// This will also dispose other dependant instances as ViewModel and it's ChildViews
		/// </summary>
		public void Dispose()
		{
			// The flag is set under the lock, so when Dispose is called concurrently, or again
			// from the finalizer, only the first call runs the cleanup below and later calls
			// return at once.
			lock (this)
			{
				if (!disposed)
				{
					disposed = true;
				}
				else
				{
					return;
				}
			}

			// Subclass cleanup runs first, while PageContext and BindingContext are still set.
			OnDestroy();

			// If the binding context is a page context with control dos and controls, remove all their bindings
			if (log != null) log.debug("Disposing Page : " + this);
			if (log != null) log.debug("Binding Context : " + this.BindingContext);
			if (log != null) log.debug("PageContext : " + this.PageContext);

			if (this.BindingContext != null && this.BindingContext is Data.Bindings.PageContext)
			{
				if (log != null) log.debug("In the block");
				Data.Bindings.PageContext context = this.BindingContext as Data.Bindings.PageContext;
				if (context != null)
				{
					// Bindings are collected first and removed only after the loop ends, so the
					// control dictionaries are never changed while they are being enumerated.
					var removedBindings = new List<KeyValuePair<View, BindableProperty>>();
					if (context.Controls != null)
					{
						foreach (var ctrlKey in context.Controls.Keys)
						{
							var ctrl = context.Controls[ctrlKey];
							// Every key in Controls must also be present in ControlDOs, or this
							// indexer lookup fails and the rest of the cleanup is skipped.
							var ctrlDo = context.ControlDOs[ctrlKey];

							if (log != null) log.debug("Removing bindings for " + ctrl);

							foreach (var bindingDO in ctrlDo.Bindings)
							{
								// Controls that do not implement IMiracleBindableObject are
								// skipped, because their binding attributes cannot be mapped to a
								// bindable property.
								if (ctrl is Data.IMiracleBindableObject)
								{
									Data.IMiracleBindableObject bindableObj = ctrl as Data.IMiracleBindableObject;

									if (log != null) log.debug("Unbinding " + bindingDO.Value + " binding from " + ctrl);

									var bindableProp = bindableObj.GetBindableProperty(bindingDO.ApplicableAttribute);
									removedBindings.Add(new KeyValuePair<View, BindableProperty>(ctrl, bindableProp));
								}
							}
						}
					}

					foreach (var item in removedBindings)
					{
						item.Key.RemoveBinding(item.Value);
					}

					// The binding context is disposed only after its controls have been unbound.
					context.Dispose();
				}
			}

			// Nullout the page context
			if (PageContext != null)
			{
				// If PageContext is the same object as BindingContext, it is disposed a second
				// time here.
				PageContext.Dispose();
			}

			// Both references are cleared even when nothing was disposed, so the page no longer
			// holds its data.
			this.PageContext = null;
			this.BindingContext = null;
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="MiracleContentPage"/> class.
		/// </summary>
		~MiracleContentPage()
		{
			// This uses log without the null checks found in Dispose.
			log.debug("Entering destructor of a content page");
			// Dispose is reached from the finalizer as well, so it is posted to the main thread
			// where its UI steps may run.
			Device.BeginInvokeOnMainThread(Dispose);
		}
	}
}
