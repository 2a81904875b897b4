/*
 * Renders MiracleLabel on Android with a custom typeface loaded by name through DroidFontManager.
 * It is applied when the element attaches, when FontTypeFace changes, and after every text change.
 * Bold or Italic restyles the loaded font. Exceptions during property changes are logged, not
 * thrown.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BraraTor.Droid.UI.Renderers.Support;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using System.ComponentModel;

[assembly: ExportRenderer(typeof(MiracleLabel), typeof(BraraTor.Droid.UI.Renderers.MiracleLabelRenderer))]
namespace BraraTor.Droid.UI.Renderers {
	public class MiracleLabelRenderer : LabelRenderer
	{

		static Logger log = Logger.GetInstance("MiracleLabelRenderer");

		public MiracleLabelRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				SetFont(e.NewElement as MiracleLabel);
			}
		}

		/// <summary>
		/// With no argument the current Element is used. A null FontTypeFace leaves the typeface
		/// untouched.
		/// </summary>
		private void SetFont(MiracleLabel lbl =null )
		{
            lbl = lbl ==null  ? Element as MiracleLabel : lbl;
 			string fontName = lbl.FontTypeFace;
			if (fontName == null)
				return;
			if (Control != null)
			{
				TextView label = Control;
				Typeface font = null;
				try
				{
					font = DroidFontManager.GetFont(Context, fontName);
				}
				catch
				{
					return;
				}
				// Assigns only when the loaded typeface is a different reference.
				if (label.Typeface != font)
				{
					label.Typeface = font;
				}
				// Bold or Italic applies that style to the loaded font;
				// Bold wins when both are set.
				if (lbl.FontAttributes.HasFlag(FontAttributes.Bold))
				{
					Control.Typeface = Typeface.Create(font, TypefaceStyle.Bold);
					return;
				}

				if (lbl.FontAttributes.HasFlag(FontAttributes.Italic))
				{
					Control.Typeface = Typeface.Create(font, TypefaceStyle.Italic);
					return;
				}
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				base.OnElementPropertyChanged(sender, e);
				if (e.PropertyName == MiracleLabel.FontTypeFaceProperty.PropertyName)
				{ 
					SetFont();
					return;
				}

				// Text changes also reapply the font and style.
				if (e.PropertyName == Label.TextProperty.PropertyName)
				{
					SetFont();
					return;
				}
			}
			catch(Exception ex)
			{
				log.warn("Crash in label renderer", ex);
			}
		}

	}
}
