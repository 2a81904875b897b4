/*
 * Android renderer for MiracleImagePicker that lets the user draw over the element's current
 * photo. When the element has an AnnotateButton, the renderer hooks its Clicked event and creates
 * a transparent SignaturePadView. A click decodes the photo and builds the layout in
 * PrepareControls: a preview with the pad stacked on it, over a toolbar of colour and clear
 * buttons. It shows that layout in a cached AlertDialog. Save renders the strokes at the photo's
 * pixel size and merges them onto the photo on a background task, then hands the merged path to
 * the element on the UI thread. Views are cached in fields and reused across clicks; Cleanup
 * disposes them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using BraraTor.Data;
using BraraTor.UI.Controls.Custom.SignaturePad;
using SignaturePadView = BraraTor.Droid.UI.Renderers.SignaturePad.SignaturePadView;
using BraraTor.Logging;
using BraraTor.UI.Controls;
using BraraTor.Droid.Data;
using BraraTor.UI.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Stream = System.IO.Stream;
using View = Android.Views.View;
using Button = Android.Widget.Button;
using RelativeLayout = Android.Widget.RelativeLayout;
using Bitmap = Android.Graphics.Bitmap;
using Android.App;
using System.Linq;

[assembly: ExportRenderer(typeof(MiracleImagePicker), typeof(BraraTor.Droid.UI.Renderers.MiracleImagePickerRenderer))]
namespace BraraTor.Droid.UI.Renderers{
    public class MiracleImagePickerRenderer : ViewRenderer<MiracleImagePicker,SignaturePadView>{
        static Logger log=Logger.GetInstance("MiracleImagePickerRenderer Android");

        /// <summary>
        /// Built on the first annotate click and reused afterwards; it keeps the pageView instance
        /// it was created with.
        /// </summary>
        AlertDialog signatureDialog;
        SignaturePadView signaturePad;
        /// <summary>
        /// Root of the dialog content; PrepareControls empties and refills it on every call, so the
        /// dialog always shows the current layout.
        /// </summary>
        RelativeLayout pageView;
        LinearLayout toolbarView;
        RelativeLayout toolbarViewLayout;
        RelativeLayout signView;
        Button colorButton;
        Button clearButton;        
        ImageView preview;
        /// <summary>
        /// The last size handled by OnSizeChanged, which skips all relayout work when the new size
        /// matches it.
        /// </summary>
        int previousWidth=0;
        int previousHeight=0;
        FileSystem_Android fileSystem=new FileSystem_Android();

        /// <summary>
        /// The setter pushes the colour into the pad and the colour button at once, so picking a
        /// colour shows up in both immediately.
        /// </summary>
        Android.Graphics.Color strokeColor=Xamarin.Forms.Color.FromHex("#42C0FB").ToAndroid(); 
        public Android.Graphics.Color StrokeColor {
            get{ return strokeColor;}
            set{ 
                strokeColor=value;
                if(signaturePad!=null){
                    signaturePad.StrokeColor=strokeColor;
                }
                if(colorButton!=null)
                    colorButton.SetBackgroundColor(strokeColor);
            }
        }

        public MiracleImagePickerRenderer(Context context):base(context)
        {                       
        }

        /// <summary>
        /// The base renderer is disposed first; Cleanup then unhooks the button handler and
        /// disposes the cached views.
        /// </summary>
        protected override void Dispose(bool disposing)
        {           
            base.Dispose(disposing);
            Cleanup();
        }

        private void Cleanup(){           
            fileSystem=null;

            // Unhooking keeps the element's button from calling into this renderer after it is
            // gone.
            if(Element!=null && Element.AnnotateButton!=null){
                Element.AnnotateButton.Clicked-=this.AnnotateButton_Clicked;

            }

            if(signaturePad!=null){                
                signaturePad.Dispose();
                signaturePad=null;            
            }            

            if(signatureDialog!=null){                
                signatureDialog.Dispose();
                signatureDialog=null;
            }

            if(pageView!=null){
                pageView.Dispose();
                pageView=null;
            }
            if(toolbarView!=null){
                toolbarView.Dispose();
                toolbarView=null;
            }
            if(signView!=null){
                signView.Dispose();
                signView=null;
            }

            if(preview!=null){
                preview.SetImageBitmap(null);
                preview.Dispose();
                preview=null;
            }

            if(colorButton!=null){
                colorButton.Dispose();
                colorButton=null;
            }

            if(clearButton!=null){
                clearButton.Dispose();
                clearButton=null;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MiracleImagePicker> e)
        {
            base.OnElementChanged(e);
            // The old element is unhooked before the new one is hooked, so a replaced element
            // cannot trigger annotation here.
            if(e.OldElement!=null){
                if(e.OldElement.AnnotateButton!=null){
                    e.OldElement.AnnotateButton.Clicked-=this.AnnotateButton_Clicked;                
                }
            }
            if (e.NewElement != null){

                if(e.NewElement.AnnotateButton!=null){
                    e.NewElement.AnnotateButton.Clicked+=this.AnnotateButton_Clicked;

                    // Caption and signature line are hidden and the background is transparent, so
                    // only the strokes show over the photo.
                    signaturePad=new SignaturePadView(Context);
                    signaturePad.Caption.Visibility=ViewStates.Gone;
                    signaturePad.SignatureLine.Visibility=ViewStates.Gone;
                    signaturePad.BackgroundColor=Android.Graphics.Color.Transparent;
                    signaturePad.StrokeWidth=5;
                    signaturePad.StrokeColor=StrokeColor;
                }

            }else{
                // A null new element means the renderer is detached, so every cached view is
                // released.
                Cleanup();
            }
        }

        private void AnnotateButton_Clicked (object sender, EventArgs e)
        {
            try {
                
                // With no file path the click does nothing.
                if (!string.IsNullOrEmpty (Element.Value.FilePath)) {                                        
                    // Recreates the pad with the same settings if it is missing.
                    if (signaturePad == null) {
                        signaturePad = new SignaturePadView (Context);
                        signaturePad.Caption.Visibility = ViewStates.Gone;
                        signaturePad.SignatureLine.Visibility = ViewStates.Gone;
                        signaturePad.BackgroundColor = Android.Graphics.Color.Transparent;
                        signaturePad.StrokeWidth = 5;
                        signaturePad.StrokeColor = StrokeColor;
                    }


                    BitmapFactory.Options options = new BitmapFactory.Options();
                    options.InSampleSize = 1;
                    
                    Action onSave=()=>{                        
                        // A blank pad writes no overlay file and does not merge anything.
                        if(signaturePad.IsBlank){
                            return;
                        }
                        // Decoding, compressing and merging run off the UI thread. The element is
                        // updated back on the UI thread.
                        Task.Run(()=>{
                            // This is a substring test, so a path such as "a.png.jpg" also counts
                            // as PNG.
                            var isPng=Element.Value.FilePath.Contains(".png");
                            var sourcePath = fileSystem.GetFilePath(Element.Value.FilePath, isPublic: false, absolute: true);
                            var annotationImagePath=Element.GetAnnotatedImageName();
                            
                            using (var bmp = BitmapFactory.DecodeFile(sourcePath)){
                                // The overlay is rendered at the photo's own pixel size, so a
                                // 3000×2000 photo gets a 3000×2000 overlay that lines up for the
                                // merge. It is always written as PNG, which keeps an alpha
                                // channel.
                                using (Stream contentStream = GetImageStream(ImageFormatType.Png, bmp.Width, bmp.Height)){
                                    using (Stream writeStream = fileSystem.OpenWrite (annotationImagePath, isPublic: false)){                                        
                                        contentStream.CopyTo (writeStream);
                                        contentStream.Flush ();
                                        // Clearing is queued inside the write block, so the pad
                                        // empties once the overlay file exists, even before
                                        // the merge finishes.
                                        Device.BeginInvokeOnMainThread(() => signaturePad.Clear());
                                    }
                                }

                                // The decoded photo is still open here, so its Width and Height
                                // are passed to MergeImages as floats.
                                var disPath = fileSystem.GetFilePath (annotationImagePath, isPublic: false, absolute: true);
                                var mergedImagePath=ImageUtils.MergeImages(sourcePath, disPath, (float)bmp.Width, (float)bmp.Height, isPng);

                                // The element may only be changed on the UI thread. It takes the
                                // merged file as its new image without queueing it, then reloads
                                // its file data.
                                Device.BeginInvokeOnMainThread(() => {
                                    Element.SetNewImage(mergedImagePath, addToQueue:false);
                                    Element.LoadFileData(Element.Value);
                                });
                                
                            }
                        });
                    };

                    // The preview is reused; its old bitmap is detached before a new one is set.
                    if (preview == null) {
                        preview = new ImageView (Context);
                    } else {
                        preview.SetImageBitmap (null);
                    }
                    
                    using (var sourceImage = BitmapFactory.DecodeFile (fileSystem.GetFilePath (Element.Value.FilePath, isPublic: false, absolute: true))) {
                        var height = Height;
                        var width = Width;                        

                        // Sizes the layout to the renderer's current Width and Height.
                        PrepareControls (sourceImage, width, height); 
                    }
                
                    // The dialog is built only once, so its Save handler keeps the onSave from
                    // that first click. That closure reads Element and fileSystem only when it
                    // runs.
                    if (signatureDialog == null) {
                        signatureDialog = new AlertDialog.Builder (Context).SetView (pageView)
                            .SetTitle ("Annotate Photo").SetPositiveButton ("Save", (newSender, newE) => {                                                                    
                        if (onSave != null) {
                            onSave ();
                        }
                    }).SetNegativeButton ("Cancel", (newSender, newE) => {                        
                        // Cancel clears the strokes, so the next opening starts empty.
                        signaturePad.Clear ();
                    }).Create ();
                    } 
                    signatureDialog.Show ();
                }
            } catch (Exception ex) {
                // Any failure while preparing the dialog is logged here and not rethrown.
                log.error ("Error on photo merging", ex);
            }
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // previousWidth and previousHeight start at 0, so the first real size always passes
            // this check.
            if (previousWidth != w || previousHeight != h)
            {
                previousWidth = w;
                previousHeight = h;
                var contentHeight = h;
                var contentWidth = w;
                int childHeight=0;

                BraraTor.Droid.Platform.DeviceInfo deviceInfo=new BraraTor.Droid.Platform.DeviceInfo();
                // Landscape forces a button height of 300. Portrait leaves 0, so PrepareControls
                // falls back to the measured button height.
                if(!deviceInfo.IsPortrait){
                    childHeight=300;
                }

                //Override on orientation changed
                if(Element!=null && Element.Value!=null && Element.Value.FilePath!=null){
                    // Before the first annotate click the preview is still null, so
                    // PrepareControls returns without building anything.
                    using (var sourceImage = BitmapFactory.DecodeFile (fileSystem.GetFilePath (Element.Value.FilePath, isPublic: false, absolute: true))) {
                        if(sourceImage!=null){                    
                            PrepareControls(sourceImage, contentWidth, contentHeight, childHeight);
                        }
                    }
                }
            }
        }

        public void PrepareControls(Bitmap sourceImage, int maxWidth, int maxHeight, int buttonHeight=0){
            
            try {
                // Fits the image inside the bounds by taking the smaller ratio. For 1080×1500
                // bounds and a 4000×3000 image, the ratios are 0.27 and 0.5, so fw is 0.27×4000 =
                // 1080.
                var fw = Math.Min ((float)maxWidth / sourceImage.Width, 
                    (float)maxHeight / sourceImage.Height) * sourceImage.Width;

                var fh=Math.Min ((float)maxWidth / sourceImage.Width, 
                    (float)maxHeight / sourceImage.Height) * sourceImage.Height;
                

                // A null preview means no annotate click has happened yet, and there is nothing to
                // lay out.
                if (preview == null) {
                    return;
                } else {
                    preview.SetImageBitmap (sourceImage);
                }
                
                var pickMetricsHeight=0;            

                // The buttons are created once and their handlers attached once; later calls only
                // re-measure them and re-add them.
                if(colorButton==null){
                    colorButton=new Button (Context){
                        LayoutParameters=new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.MatchParent,1),
                        Text="Pick Color"
                    };
                    colorButton.SetShadowLayer (9, 1f, 1f, Android.Graphics.Color.White);

                    colorButton.Click+=this.colorButton_Click;                    
                }
                if(colorButton!=null){
                    // Measured against half the fitted width to find the natural button height; 5
                    // pixels of padding are added to that height.
                    colorButton.Measure(MeasureSpec.MakeMeasureSpec((int)fw/2, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));    
                    pickMetricsHeight=colorButton.MeasuredHeight+5;//Add padding
                    buttonHeight=buttonHeight==0 ? pickMetricsHeight : buttonHeight;
                }
                

                // The preview and the pad share the same fill-parent parameters and sit in the
                // same layout, so the strokes line up over the displayed photo. FitCenter keeps
                // the photo's aspect ratio.
                var lp=new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.MatchParent);
                preview.LayoutParameters=lp;
                signaturePad.LayoutParameters=lp;

                preview.SetAdjustViewBounds(true);
                preview.SetScaleType (ImageView.ScaleType.FitCenter);

                if(signView==null){
                    // Id 100 is the value the Below rule refers to.
                    signView=new RelativeLayout (Context){
                        Id=100
                    };
                }else{
                    // Android refuses to add a view that already has a parent, so every reused
                    // container is emptied before its children are added again.
                    signView.RemoveAllViews();
                }
                signView.AddView (preview);
                signView.AddView(signaturePad);            
                
                colorButton.SetBackgroundColor (StrokeColor); 

                if(clearButton==null){
                    clearButton=new Button(Context){
                        LayoutParameters=new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.MatchParent,1),
                        Text="Clear"
                    };
                    clearButton.Click+=(sender,e)=>{
                        signaturePad.Clear();
                    };
                }

                clearButton.SetBackgroundColor (global::Android.Graphics.Color.LightGray);

                if(pageView==null){
                    pageView=new RelativeLayout (Context){
                        Id=200,
                        LayoutParameters=new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.MatchParent)
                    };
                }else{
                    pageView.RemoveAllViews();
                }


                // The toolbar's wrapper is built once and pinned to the parent bottom. Its height
                // comes from the button measurement taken on that first build, and later calls
                // only refill the toolbar.
                if(toolbarView==null){
                    toolbarView=new LinearLayout (Context){
                        Orientation = Orientation.Horizontal,
                        LayoutParameters=new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.MatchParent),
                    };
                    toolbarViewLayout = new RelativeLayout(Context);
                    var svParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    var llParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, pickMetricsHeight);
                    toolbarViewLayout.AddView(toolbarView);
                    llParams.AddRule(LayoutRules.AlignParentBottom);
                    svParams.AddRule(LayoutRules.Below, signView.Id);
                    signView.LayoutParameters = svParams;
                    toolbarViewLayout.LayoutParameters = llParams;
                }else{
                    toolbarView.RemoveAllViews();
                }
                toolbarView.AddView(colorButton);
                toolbarView.AddView(clearButton);                
                
                pageView.AddView (signView);
                pageView.AddView(toolbarViewLayout);

            } catch (Exception ex) {
                // Errors are written to the console and swallowed, which can leave a partly built
                // layout.
                System.Console.WriteLine ("Error in preparing view for annotation dialoug. "+ex.Message);
            }
        }

        void colorButton_Click (object sender, EventArgs e)
        {
            // The picker shows an alpha slider. Each change goes through the StrokeColor setter,
            // so the pad and the button update while the picker is open.
            var dialog = new MonoDroid.ColorPickers.ColorPickerDialog (Context, StrokeColor);
            dialog.AlphaSliderVisible =true;   
            dialog.ColorChanged += (o,args) => {
                StrokeColor=args.Color;
            };
            dialog.Show();
    }

        void ScaleImage (ImageView view, int boundBoxInDp)
        {
            // Get the ImageView and its bitmap
            var drawable = view.Drawable as BitmapDrawable;
            var bitmap = drawable.Bitmap;

            // Get current dimensions
            var width = bitmap.Width;
            var height = bitmap.Height;


            // Determine how much to scale: the dimension requiring less scaling is
            // closer to the its side. This way the image always stays inside your
            // bounding box AND either x/y axis touches it.  
            float xScale =((float) boundBoxInDp) / width;
            float yScale =((float) boundBoxInDp) / height;
            var scale= (xScale <= yScale) ? xScale : yScale;

            // Create a matrix for the scaling and add the scaling data
            Matrix matrix = new Matrix();
            matrix.PostScale(scale, scale);

            // Create a new bitmap and convert it to a format understood by the ImageView 
            var scaledBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, width, height, matrix, true);
            var result = new BitmapDrawable(scaledBitmap);
            width = scaledBitmap.Width;
            height = scaledBitmap.Height;

            // Apply the scaled bitmap
            view.SetImageBitmap (scaledBitmap);            
            
            LinearLayout.LayoutParams layoutWeightParams;
            // Existing parameters are cast to LinearLayout.LayoutParams and resized. A new
            // instance is then copied from them, so the view gets fresh parameters at the scaled
            // size.
            if (view.LayoutParameters != null) {
                layoutWeightParams = (LinearLayout.LayoutParams)view.LayoutParameters;
                layoutWeightParams.Width = (int)width;
                layoutWeightParams.Height = (int)height;
            } else {
                layoutWeightParams = new LinearLayout.LayoutParams((int)width, (int)height);
            }

            // Set the ImageView layoutparams for the scaled bitmap size
            view.LayoutParameters = new LinearLayout.LayoutParams(layoutWeightParams);
        }

        private double dpToPx(int dp){
            float density=Android.App.Application.Context.Resources.DisplayMetrics.Density;
            // Multiplies by the display density and rounds: 48 dp at density 2.625 gives 126.
            return System.Math.Round((double)(dp*density));
        }
        public override void OnWindowFocusChanged(bool hasWindowFocus){
            base.OnWindowFocusChanged(hasWindowFocus);
        }

        protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged (sender, e);
        }
        private Stream GetImageStream (ImageFormatType imgFormat, float width=-1, float height=-1, bool shouldCrop=false)
        {
            // The pad is rendered at the given size only when both dimensions are above -1;
            // otherwise it uses its own size.
            using(var bitmap = (height>-1 && width>-1) ? signaturePad.GetImage (new SizeF(width,height), shouldCrop, true) : signaturePad.GetImage (shouldCrop, true)){
                var stream=new MemoryStream();
                var imgType=imgFormat==ImageFormatType.Png ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg;
                // Quality 100 matters only for JPEG, since PNG compression ignores it. The bitmap
                // is disposed once the bytes are in the stream.
                bitmap.Compress (imgType, 100, stream);
                //Reset stream position for reading 
                stream.Position=0;
                return stream;
            }
        }
    }
}
