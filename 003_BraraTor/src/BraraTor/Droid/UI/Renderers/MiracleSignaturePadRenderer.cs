/*
 * Shows a signature as a white preview image with Sign and Clear buttons, and opens a dialog
 * holding the native signature pad when Sign is tapped. OnElementChanged builds the pad and
 * layout, then passes the element delegates that reach the pad's image, points and blank state.
 * Saving renders the pad to a bitmap for the preview and writes the element's PNG stream to a file
 * on a background task. It then reports the file back to the element on the main thread. Changes
 * to the element's Signature property reload the preview from that file, and style properties are
 * forwarded to the pad.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Widget;
using BraraTor.Droid.UI.Renderers;
using BraraTor.Logging;
using BraraTor.UI.Controls.Custom.SignaturePad;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using BraraTor.UI.Controls;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using System.IO;
using Android.Runtime;
using BraraTor.Droid.Data;
using Button = Android.Widget.Button;
using Color = Xamarin.Forms.Color;
using PointF = System.Drawing.PointF;

[assembly: ExportRenderer(typeof(MiracleSignaturePad), typeof(BraraTor.Droid.UI.Renderers.MiracleSignaturePadRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    /// <summary>
    /// Renders the element as a LinearLayout, while the signature pad itself lives in a reusable
    /// dialog rather than in the layout.
    /// </summary>
    public class MiracleSignaturePadRenderer : ViewRenderer<MiracleSignaturePad, LinearLayout>
    {
        private static Logger log = Logger.GetInstance("MiracleSignaturePadRenderer Android");

		/// <summary>
		/// Created once per attachment and reused by the dialog, the delegates handed to the
		/// element, and the style code.
		/// </summary>
		SignaturePad.SignaturePadView signaturePad = null;
        ImageView preview = null;
        Dialog signatureDialog = null;
        /// <summary>
        /// Holds the element's draw points as pad points, built in SetSignature for reloading into
        /// the pad.
        /// </summary>
        PointF[] points = null;
        FileSystem_Android fileSystem = new FileSystem_Android();
        public MiracleSignaturePadRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The base disposal runs first, then the dialog, pad and preview are released and the
        /// references cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Cleanup();
        }

        void Cleanup()
        {
            if (signatureDialog != null)
            {
                signatureDialog.Dispose();
                signatureDialog = null;
            }

            if (signaturePad != null)
            {
                signaturePad.Clear();
                signaturePad.Dispose();
                signaturePad = null;
            }

            if (preview != null)
            {
                preview.Dispose();
                preview = null;
            }

            fileSystem = null;
            points = null;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MiracleSignaturePad> e)
        {
            base.OnElementChanged(e);
            // Setup runs only when a new element is attached with no previous one, so the view
            // tree is built once.
            if (e.OldElement != null || this.Element == null)
                return;
            signaturePad = new SignaturePad.SignaturePadView(this.Context);
            // The element gets four delegates: one makes an image stream, one reads the pad's
            // points as DrawPoints, one loads DrawPoints into the pad, and one reports whether the
            // pad is blank.
            this.Element.SetInternals(GetImageStream, () => { return signaturePad.Points.Select(x => new DrawPoint(x.X, x.Y)); }, (x) => { signaturePad.LoadPoints(x.Select(y => new PointF(y.X, y.Y)).ToArray()); }, () => { return signaturePad.IsBlank; });

            var rootLayout = new LinearLayout(this.Context) { LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent), Orientation = Orientation.Vertical };

            // Each button has weight 1 out of a WeightSum of 2, so the two share the row equally.
            var layoutSignActions = new LinearLayout(this.Context) { Orientation = Orientation.Horizontal, LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent), WeightSum = 2 };
            // Enabled is copied from the element once, at creation.
            var btnSign = new Button(this.Context) { Enabled = e.NewElement.IsEnabled, Text = "Sign", LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.WrapContent, 1) };
            var btnClear = new Button(this.Context) { Enabled = e.NewElement.IsEnabled, Text = "Clear", LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.WrapContent, 1) };
            layoutSignActions.AddView(btnSign);
            layoutSignActions.AddView(btnClear);

            // A HeightRequest of -1 (unset) falls back to a 600-pixel preview height, and any
            // other value is cast to int.
            preview = new ImageView(this.Context) { LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, this.Element.HeightRequest > -1 ? (int)this.Element.HeightRequest : 600) };
            preview.SetScaleType(ImageView.ScaleType.CenterInside);
            preview.SetMinimumHeight(this.Element.HeightRequest > -1 ? (int)this.Element.HeightRequest : 600);


            preview.SetBackgroundColor(Color.White.ToAndroid());

            btnSign.Click += btnSign_Click;
            btnClear.Click += btnClear_Click;

            rootLayout.AddView(preview);
            rootLayout.AddView(layoutSignActions);

            SetNativeControl(rootLayout);
            // Styling is applied before SetSignature so the pad is configured before any stored
            // points are loaded into it.
            ConfigureSignatureStyle(Element);
            SetSignature();
        }

        /// <summary>
        /// Sets the signature.
        /// </summary>
        private void SetSignature()
        {
            // All three must be present; otherwise the preview is blanked so a cleared signature
            // shows nothing.
            if (Element != null && this.Element.Signature != null && signaturePad != null)
            {
                points = Element.DrawPoints.Select(y => new PointF(y.X, y.Y)).ToArray();
                // Points are reloaded only when there are at least two, since a single point
                // cannot form a stroke.
                if (this.Element.DrawPoints.Count > 1)
                {
                    signaturePad.Clear();
                    signaturePad.LoadPoints(points);
                }
                // The preview always comes from the saved image file, not from the reloaded
                // points.
                LoadBitmapFromFile();
            }
            else
            {
                if (preview != null)
                {
                    preview.SetImageBitmap(null);
                }
            }
        }
        void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing the preview, the pad and the element's Signature together keeps all three
            // in step.
            preview.SetImageBitmap(null);
            signaturePad.Clear();
            Element.Signature = null;
        }
        void btnSign_Click(object sender, EventArgs e)
        {
            // The callback runs only when the dialog's Save button is pressed.
            ShowSignaturePopup(Element, () =>
            {
                // With a blank pad, Save changes nothing: no file name, preview or file is
                // produced.
                if (this.Element.IsBlank) return;

                //Creating Files
                this.Element.GenerateImageFileName(this.Element.ID);

                // The preview bitmap is taken before the background save, because the pad is
                // cleared before the file is written.
                Bitmap bmp = signaturePad.GetImage(true, true);
                // Drawing the preview bitmap before setting FillColor means the new fill affects
                // only later renders.
                signaturePad.FillColor = Color.White.ToAndroid();
                preview.SetMinimumHeight(bmp.Height);
                preview.SetMinimumWidth(bmp.Width);
                preview.SetImageBitmap(bmp);
                // The image is rendered and the pad cleared on the UI thread.
                Stream stream;
                try
                {
                    // If the stream cannot be produced, the error is logged and the pad is left
                    // uncleared, so the strokes are not lost.
                    stream = this.Element.GetImage(ImageFormatType.Png);
                }
                catch (Exception ex)
                {
                    log.log(Logger.LogLevel.ERROR, "Unable to set image in control during sign button click", ex);
                    return;
                }
                // The file name is read here on the UI thread so that the background task writes
                // to the name chosen for this save.
                string fileName = this.Element.SuggestedFileName;
                signaturePad.Clear();
                Task.Run(() =>
                {
                    try
                    {
                        // The background task owns the stream and disposes it once the copy is
                        // done.
                        using (stream)
                        {
                            // The file is closed by its using block before SetNewSignature is
                            // queued, so the element is told only after the write completes.
                            using (var newFile = fileSystem.OpenWrite(fileName, false))
                            {
                                stream.CopyTo(newFile);
                                stream.Flush();
                            }
                            // SetNewSignature runs on the main thread because it updates the Forms
                            // element.
                            Device.BeginInvokeOnMainThread(() => {
                                this.Element.SetNewSignature(fileName, fileSystem.GetFilePath(fileName, false, true));
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed write is only logged, so the preview still shows a signature
                        // that was never stored.
                        log.log(Logger.LogLevel.ERROR, "Unable to set image in control during sign button click", ex);
                    }
                });
            });

        }
        /// <summary>
        /// Loads the bitmap from file.
        /// </summary>
        private void LoadBitmapFromFile()
        {
            if (preview != null)
            {
                // The signature's stored FilePath is resolved to a full path through the same
                // file-system helper used for writing.
                string filePath = fileSystem.GetFilePath(this.Element.Signature.FilePath, false, true);

                if (System.IO.File.Exists(filePath))
                {
                    var options = new BitmapFactory.Options();
                    var stream_6Slam = BitmapFactory.DecodeFile(filePath, options);
                    // Scaling to the bitmap's own width and height yields a same-size bitmap.
                    stream_6Slam = Bitmap.CreateScaledBitmap(stream_6Slam, stream_6Slam.Width, stream_6Slam.Height, true);


                    if (preview != null)
                    {
                        // The minimum size is set to the bitmap's dimensions, so the preview grows
                        // to fit the image.
                        preview.SetMinimumHeight(stream_6Slam.Height);
                        preview.SetMinimumWidth(stream_6Slam.Width);
                        preview.SetImageBitmap(stream_6Slam);
                    }
                }
            }
        }

        /// <summary>
        /// Configurations the signature style.
        /// </summary>
        /// <param name="element">The element.</param>
        private void ConfigureSignatureStyle(MiracleSignaturePad element)
        {
            // The prompt is emptied first so an unset PromptText leaves no text from an earlier
            // call.
            signaturePad.SignaturePrompt.Text = "";
            if (!string.IsNullOrWhiteSpace(element.CaptionText))
                signaturePad.Caption.Text = element.CaptionText;
            if (element.CaptionTextColor != Color.Default)
                signaturePad.Caption.SetTextColor(element.CaptionTextColor.ToAndroid());

            if (!string.IsNullOrWhiteSpace(element.ClearText))
                signaturePad.ClearLabel.Text = element.ClearText;
            if (element.ClearTextColor != Color.Default)
                signaturePad.ClearLabel.SetTextColor(element.ClearTextColor.ToAndroid());
            // The clear label size is fixed at 24 whatever the element's settings.
            signaturePad.ClearLabel.TextSize = 24;

            if (!string.IsNullOrWhiteSpace(element.PromptText))
                signaturePad.SignaturePrompt.Text = element.PromptText;
            if (element.PromptTextColor != Color.Default)
                signaturePad.SignaturePrompt.SetTextColor(element.PromptTextColor.ToAndroid());

            if (element.SignatureLineColor != Color.Default)
                signaturePad.SignatureLineColor = element.SignatureLineColor.ToAndroid();
            if (element.StrokeColor != Color.Default)
                signaturePad.StrokeColor = element.StrokeColor.ToAndroid();
            // Zero or negative widths are ignored and the pad keeps its current stroke width.
            if (element.StrokeWidth > 0)
                signaturePad.StrokeWidth = element.StrokeWidth;
            // The pad background is forced to white to match the preview.
            signaturePad.BackgroundColor = Color.White.ToAndroid();
        }

        void ShowSignaturePopup(MiracleSignaturePad element, Action onOk)
        {
            // Style is re-applied before each show so element property changes made since the last
            // show take effect.
            ConfigureSignatureStyle(element);

            // The dialog is built once and reused, so the pad view stays attached to that single
            // dialog.
            if (signatureDialog == null)
            {
                signatureDialog = new AlertDialog.Builder(Context)
                .SetView(signaturePad)
                .SetTitle("Sign")
                .SetPositiveButton("Save", (sender, e) =>
                {
                    if (onOk != null) onOk();
                })
                .SetNegativeButton("Cancel", (sender1, e1) =>
                {
                    // Cancel discards the strokes drawn since the dialog opened.
                    signaturePad.Clear();
                })
                .Create();
            }


            signatureDialog.Show();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Changes that arrive before setup or after removal are ignored.
            if (this.Element == null || Control == null)
            {
                return;
            }

            var view = Element;

            // Style property names are matched against SignaturePadView's bindable properties, and
            // only the changed one is pushed to the pad.
            if (e.PropertyName == SignaturePadView.CaptionTextProperty.PropertyName)
                signaturePad.Caption.Text = view.CaptionText;
            else if (e.PropertyName == SignaturePadView.CaptionTextColorProperty.PropertyName)
                signaturePad.Caption.SetTextColor(view.CaptionTextColor.ToAndroid());
            else if (e.PropertyName == SignaturePadView.ClearTextProperty.PropertyName)
                signaturePad.ClearLabel.Text = view.ClearText;
            else if (e.PropertyName == SignaturePadView.ClearTextColorProperty.PropertyName)
                signaturePad.ClearLabel.SetTextColor(view.ClearTextColor.ToAndroid());
            else if (e.PropertyName == SignaturePadView.PromptTextProperty.PropertyName)
                signaturePad.SignaturePrompt.Text = view.PromptText;
            else if (e.PropertyName == SignaturePadView.PromptTextColorProperty.PropertyName)
                signaturePad.SignaturePrompt.SetTextColor(view.PromptTextColor.ToAndroid());
            else if (e.PropertyName == SignaturePadView.SignatureLineColorProperty.PropertyName)
                signaturePad.SignatureLineColor = view.SignatureLineColor.ToAndroid();
            else if (e.PropertyName == SignaturePadView.StrokeColorProperty.PropertyName)
                signaturePad.StrokeColor = view.StrokeColor.ToAndroid();
            else if (e.PropertyName == SignaturePadView.StrokeWidthProperty.PropertyName)
                signaturePad.StrokeWidth = view.StrokeWidth;
            else if (e.PropertyName == MiracleSignaturePad.SignatureProperty.PropertyName)
                SetSignature();
        }

        /// <summary>
        /// Gets the image stream.
        /// </summary>
        /// <param name="imgFormat">The img format.</param>
        /// <returns>Stream.</returns>
        private Stream GetImageStream(ImageFormatType imgFormat)
        {
            // The bitmap is disposed when the method returns, but the MemoryStream is returned
            // undisposed and the caller owns it.
            using (var bmp = signaturePad.GetImage(true, true))
            {
                var stream = new MemoryStream();
                // Png yields PNG and every other format yields JPEG.
                var format = imgFormat == ImageFormatType.Png ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg;
                bmp.Compress(format, 100, stream);
                // The position is reset to 0 so readers start from the first byte instead of the
                // end of the written data.
                stream.Position = 0;
                return stream;
            }
        }
    }
}
