/*
 * Lays out a barcode entry control: a text box and a camera button in a horizontal row, above two
 * hidden labels for file size and type. A camera click, guarded by the isBusy flag, asks for
 * camera permission, pushes the platform scanner page, waits for a scan result, stores it in Value
 * and pops the page on the main thread. A gallery pick passes the chosen path to OnPhotoReceived,
 * which runs HandleReceivedPhoto on a worker thread. Value is kept in step with the text box
 * through its property setter and through OnPropertyChanged, which catches binding writes that
 * skip the setter. ProcessControl must run after TextBox and CameraButton are assigned, since it
 * wires only the ones present.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.ComponentModel;
using XLabs.Ioc;
using System.IO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using BraraTor.Platform;
using BraraTor.UI.Utils;
using System.Runtime.CompilerServices;
using BraraTor.Diagnostics;
using BraraTor.Data;
using BraraTor.Logging;

namespace BraraTor.UI.Controls
{
    public class MiracleBarcodeScanner : MiracleStackLayout, IMiracleBindableObject, IMiracleEditableControl, IMiracleNullableControl, IDisposable
    {
        private static Logger log = Logger.GetInstance("MiracleBarcodeScanner");

        /// <summary>
        /// Set by the button click handlers before they run a command and cleared when the command
        /// finishes, including after a caught error, so a second click while a scan or pick is in
        /// progress does nothing.
        /// </summary>
        private bool isBusy = false;

        private ICommand Choice { get; set; }

        private ICommand FromGallery { get; set; }
        private ICommand FromCamera { get; set; }
        public MiracleButton CameraButton { get; set; }
        public MiracleButton GalleryButton { get; set; }
        public MiracleEntry TextBox { get; set; }
        public MiracleLabel lblFileSize { get; set; }
        public MiracleLabel lblFileType { get; set; }
        /// <summary>
        /// Resolved from the XLabs container once per instance, when the field initialiser runs at
        /// construction.
        /// </summary>
        private IMemoryInfo memoryInfo = Resolver.Resolve<IMemoryInfo>();

        /// <summary>
        /// Default null and one-way; the Value wrapper below reads and writes through this
        /// property.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
                 BindableProperty.Create(
                     "Value", typeof(string), typeof(MiracleBarcodeScanner), null, BindingMode.OneWay);

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            // Only writes through this setter update TextBox here; a binding sets the bindable
            // property without calling this setter, and that case is handled in OnPropertyChanged.
            set
            {
                SetValue(ValueProperty, value);
                TextBox.Text = value;
            }
        }

        public string FileName { get; set; }
        public string FileType { get; set; }
        public long FileSize { get; set; }
        public static bool isDeviceSetup = false;

        public string FilePath { get; set; }
        public double imageWidth;
        public double imageHeight;
        public string ButtonPosition { get; set; }

        public string PreferredCamera { get; set; }

        /// <summary>
        /// Hands the control type, the requested property name and "Value" to UIUtils and returns
        /// whatever bindable property it resolves.
        /// </summary>
        public override BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Value");
        }

        public MiracleBarcodeScanner()
            : base()
        {
            // The command body is asynchronous, so Execute returns to the click handler at the
            // first await while isBusy stays true until the body ends.
            FromCamera = new Command(async () =>
            {
                using (var scope = Logging.InsightsFacade.TrackTime("CaptureImageFromCamera"))
                {
                    try
                    {
                        var devicePlatform = Resolver.Resolve<IBarCodeScannerWrapper>();
                        string result = null;
                        // When permission is refused everything below is skipped; the command then
                        // ends with Value unchanged.
                        if (await DevicePermissionManager.getInstance().GetPermissionAsync(Plugin.Permissions.Abstractions.Permission.Camera, "Camera Permission Denied", "Access to camera is necessary for this app. Please change your camera permission setting from Settings > Application > Sample Forms App > Permissions."))
                        {
                            var barcodeScannerView = devicePlatform.GetBarCodeScannerPage(this.PreferredCamera);

                            // The scanner page is pushed before scanning starts; a null result
                            // leaves Value as it was and the page is not popped here.
                            await this.Navigation.PushAsync(barcodeScannerView);

                            result = await devicePlatform.StartScanning();

                            if (result != null)
                            {
                                this.Value = result;

                                // Popping is posted to the main thread because the continuation
                                // after StartScanning may not be running there.
                                Device.BeginInvokeOnMainThread(() => this.Navigation.PopAsync());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.error("Photo Camera Error", ex);
                    }
                }
                // Placed outside the try and the tracking scope, so it runs after success,
                // permission refusal or a logged exception alike.
                isBusy = false;
            });
            FromGallery = new Command(async () =>
            {
                using (var scope = Logging.InsightsFacade.TrackTime("CaptureImageFromGallery"))
                {
                    try
                    {
                        // When picking is not supported the command only clears isBusy.
                        if (CrossMedia.Current.IsPickPhotoSupported)
                        {
                            // The media file is disposed when this block ends, after
                            // OnPhotoReceived has finished awaiting; only its path string is
                            // handed on.
                            using (var mediaFile = await CrossMedia.Current.PickPhotoAsync())
                            {
                                Logging.InsightsFacade.Track("ImageReceivedFromGallery");
                                if ((mediaFile != null) && (mediaFile.Path != null))
                                {
                                    await OnPhotoReceived(mediaFile.Path);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        log.error("Photo Gallery Error", ex);
                    }
                }
                isBusy = false;
            });
        }

        /// <summary>
        /// The two labels are created only when none were assigned, so labels set beforehand keep
        /// their object but get black text and start hidden.
        /// </summary>
        public void ProcessControl()
        {
            this.Orientation = StackOrientation.Vertical;
            Spacing = 5;

            if (lblFileSize == null)
                lblFileSize = new MiracleLabel();
            lblFileSize.TextColor = Color.Black;
            lblFileSize.IsVisible = false;
            if (lblFileType == null)
                lblFileType = new MiracleLabel();
            lblFileType.TextColor = Color.Black;
            lblFileType.IsVisible = false;



            var mainView = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };


            var textView = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };

            var lblTextView = new StackLayout()
            {
                Padding = new Thickness(5, 5, 5, 5),
                Spacing = 20,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    lblFileSize,
                    lblFileType,
                }
            };

            var imageView = new StackLayout()
            {
                Padding = new Thickness(5, 5, 5, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };


            // imageView holds the text box and camera button and sits above the label row.
            Children.Add(imageView);

            Children.Add(lblTextView);


            if (this.TextBox != null)
            {
                imageView.Children.Add(this.TextBox);
                // Every edit copies the typed text into FileName, not into Value.
                this.TextBox.TextChanged += textbox_TextChanged;

            }
            if (this.CameraButton != null)
            {
                imageView.Children.Add(CameraButton);
                CameraButton.Clicked += cameraButton_Clicked;
            }


            // "NAN" marks that no file is loaded; Validate and HandleReceivedPhoto treat it the
            // same as a null path.
            FileName = "NAN";

            FilePath = "NAN";

        }

        private void AnnotateButton_Clicked(object sender, EventArgs e)
        {
            IFileSystem fileManager = Resolver.Resolve<IFileSystem>();
            string fileName = fileManager.GetFilePath(FilePath);
            var content = new ContentView
            {
                Content = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Text = "checkingcheckingcheckingcheckingcheckingcheckingchecking",
                    TextColor = Color.Yellow,
                    BackgroundColor = Color.Blue
                }
            };
            IDialogs dialogs = Resolver.Resolve<IDialogs>();
            dialogs.ShowDialog(content, OKClickHandler, CancelClickHandler, "Annotate Photo", "Save", "Cancel");
        }

        /// <summary>
        /// Both dialog callbacks complete at once with false.
        /// </summary>
        private async Task<bool> OKClickHandler(string name)
        {
            return await Task.FromResult(false);
        }

        private async Task<bool> CancelClickHandler(string name)
        {
            return await Task.FromResult(false);
        }

        private void image_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Image.SourceProperty.PropertyName)
            {
            }
        }

        private void image_SizeChanged(object sender, EventArgs e)
        {
        }

        private void galleryButton_Clicked(object sender, EventArgs e)
        {
            // Runs the gallery command only when no command is running; isBusy is set here and
            // cleared by the command itself.
            if (!isBusy)
            {
                isBusy = true;
                FromGallery.Execute(null);
            }
        }

        private void cameraButton_Clicked(object sender, EventArgs e)
        {
            if (!isBusy)
            {
                isBusy = true;
                FromCamera.Execute(null);
            }
        }

        private void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            FileName = e.NewTextValue;
        }

        private void MiracleBarcodeScanner_Clicked(object sender, EventArgs e)
        {
            Choice.Execute(null);
        }

        private void PopPage()
        {
            this.Navigation.PopAsync();
        }

        /// <summary>
        /// Runs on a worker thread through Task.Run. When no file is set, Value is cleared, and
        /// that write is posted to the main thread.
        /// </summary>
        private void HandleReceivedPhoto()
        {
            // FileName is reset to the sentinel before the path is checked, so any name typed
            // earlier is replaced.
            FileName = "NAN";
            Logging.InsightsFacade.Track("ImageResized");
            if ((FilePath != null) && (FilePath != "NAN"))
            {
                string dirSeparator = Device.OnPlatform<string>(
                    iOS: @"/",
                    Android: @"/",
                    WinPhone: @"\");
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => Value = null);
            }
        }

        async Task SaveImageToGallery(String filePath)
        {
            Logging.InsightsFacade.Track("SaveImageToGallery_Start");
            // Saving is skipped when the resolver returns null, yet both tracking events are still
            // sent.
            ISaveGallery saveGallery = Resolver.Resolve<ISaveGallery>();
            if (saveGallery != null)
                await saveGallery.SaveImage(filePath);
            Logging.InsightsFacade.Track("SaveImageToGallery_End");
        }

        /// <summary>
        /// Resolves FilePath through IFileSystem with the given public and absolute flags, then
        /// derives size, name and type from the resolved name; for example a resolved name ending
        /// in scan.png gives FileName "scan" and FileType ".png". The label updates are posted to
        /// the main thread, so this can be called from a worker thread.
        /// </summary>
        public void LoadFile(bool isPublic = true, bool absolute = true)
        {
            Logging.InsightsFacade.Track("LoadingImage");

            IFileSystem fileManager = Resolver.Resolve<IFileSystem>();
            string fileName = fileManager.GetFilePath(FilePath, isPublic, absolute);
            FileSize = fileManager.GetFileSize(fileName, isPublic);
            // FilePath is overwritten with fileName resolved a second time, so a later call starts
            // from that result.
            FilePath = fileManager.GetFilePath(fileName, isPublic, absolute);
            FileName = Path.GetFileNameWithoutExtension(fileName);
            FileType = Path.GetExtension(fileName);

            Device.BeginInvokeOnMainThread(() =>
            {
                lblFileSize.Text = "Size: " + FileSize.FormatBytes();
                lblFileSize.IsVisible = true;
                if (this.TextBox != null)
                    this.TextBox.Text = FileName;
                lblFileType.Text = "Type: " + FileType;
                lblFileType.IsVisible = true;
            });
        }
        public void ClearImage()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }
        /// <summary>
        /// The path is stored before the worker starts because HandleReceivedPhoto reads it from
        /// the field; a null path skips the work but still clears isBusy.
        /// </summary>
        async Task OnPhotoReceived(string filePath)
        {
            try
            {
                if (filePath != null)
                {
                    Logging.InsightsFacade.Track("ResizingImage");
                    FilePath = filePath;
                    await Task.Run(HandleReceivedPhoto);
                }
            }
            catch (Exception ex)
            {
                log.error("Error on photo received", ex);
            }

            isBusy = false;

        }

        public bool IsRequired { get; set; }

        public string Title { get; set; }

        public bool IsValidationFailed { get; set; }

        public string ValidationErrorMessage { get; set; }

        public string ValidationErrorIndicator { get; set; }

        public Color ValidationErrorIndicatorColor { get; set; }

        public string ValidationRegEx { get; set; }

        /// <summary>
        /// Only the required check is made: a required control fails when it holds neither a
        /// value nor a file (FilePath null or "NAN", the value ProcessControl sets when no file
        /// is loaded).
        /// ValidationRegEx is not applied.
        /// </summary>
        public bool Validate()
        {
            // Example: IsRequired true, Value empty and FilePath "NAN" gives false; the same with
            // Value "123" gives true.
            if (IsRequired && string.IsNullOrEmpty(Value) && (FilePath == null || FilePath == "NAN"))
                return false;
            return true;
        }

        public object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// The as cast turns any non-string into null, which clears both Value and the text box.
        /// </summary>
        public void SetValue(object value)
        {
            this.Value = value as string;
            this.TextBox.Text = value as string;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Keeps the camera and gallery buttons enabled exactly when the control is, and pushes
        /// Value changes made through bindings into the text box.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                if (this.CameraButton != null)
                    this.CameraButton.IsEnabled = this.IsEnabled;
                if (this.GalleryButton != null)
                    this.GalleryButton.IsEnabled = this.IsEnabled;
            }
            else if (propertyName == ValueProperty.PropertyName)
            {
                // Calls this class's SetValue(object), which writes Value again and sets
                // TextBox.Text; Xamarin.Forms raises no second change for an equal value, so this
                // does not loop.
                SetValue(Value);
            }
        }
    }
}
