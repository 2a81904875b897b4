using System;
using System.IO;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Logging;
using BraraTor.Platform;
using BraraTor.UI.Utils;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Form control that takes a photo or picks one from the gallery and shows it; Value holds the
    /// chosen file. The owner assigns the image, buttons and text field and then calls
    /// ProcessControl, which lays them out and hooks them up.
    /// </summary>
    public class MiracleImagePicker : MiracleStackLayout, IMiracleEditableControl, IMiracleNullableControl
    {
        private static Logger log = Logger.GetInstance("MiracleImagePicker");

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(FileData), typeof(MiracleImagePicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleImagePicker)bindable).ShowFile((FileData)newValue));

        /// <summary>
        /// Set while a photo is being taken or picked, so a second tap does nothing.
        /// </summary>
        private bool isBusy = false;

        public MiracleImage Image { get; set; }
        public MiracleButton CameraButton { get; set; }
        public MiracleButton GalleryButton { get; set; }
        public MiracleButton RemoveButton { get; set; }
        public MiracleButton AnnotateButton { get; set; }
        public MiracleEntry TextBox { get; set; }

        /// <summary>
        /// "top" puts the buttons above the image; anything else puts them below.
        /// </summary>
        public string ButtonPosition { get; set; }
        public string PreferredCamera { get; set; }
        public bool ShowFileName { get; set; }
        public decimal MaxImagePixelWidth { get; set; }
        public decimal MaxImagePixelHeight { get; set; }

        public FileData Value
        {
            get { return (FileData)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public override BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Value");
        }

        public void ProcessControl(PageContext context)
        {
            Orientation = StackOrientation.Vertical;
            Spacing = 5;

            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            foreach (var button in new[] { CameraButton, GalleryButton, RemoveButton, AnnotateButton })
            {
                if (button != null)
                    buttons.Children.Add(button);
            }

            if ("top".Equals(ButtonPosition, StringComparison.OrdinalIgnoreCase))
                Children.Add(buttons);
            if (Image != null)
                Children.Add(Image);
            if (TextBox != null)
            {
                TextBox.IsEnabled = false;
                Children.Add(TextBox);
            }
            if (!"top".Equals(ButtonPosition, StringComparison.OrdinalIgnoreCase))
                Children.Add(buttons);

            if (CameraButton != null)
                CameraButton.Clicked += (sender, e) => ReceivePhoto(media => media.TakePhotoAsync(new StoreCameraMediaOptions()));
            if (GalleryButton != null)
                GalleryButton.Clicked += (sender, e) => ReceivePhoto(media => media.PickPhotoAsync());
            if (RemoveButton != null)
                RemoveButton.Clicked += (sender, e) => ClearImage();

            ShowFile(Value);

            if (context != null && context.ReadOnly)
            {
                foreach (var button in buttons.Children)
                    button.IsEnabled = false;
            }
        }

        private async void ReceivePhoto(Func<ICrossMediaWrapper, Task<MediaFile>> take)
        {
            if (isBusy)
                return;
            isBusy = true;
            try
            {
                var media = Resolver.Resolve<ICrossMediaWrapper>();
                await media.Initialize();
                using (var mediaFile = await take(media))
                {
                    // A cancelled capture or pick gives no file and leaves Value as it was.
                    if (mediaFile != null && mediaFile.Path != null)
                        SetNewImage(mediaFile.Path, true);
                }
            }
            catch (Exception ex)
            {
                log.error("Photo could not be taken", ex);
            }
            isBusy = false;
        }

        /// <summary>
        /// Makes the file at filePath the control's value, scaled down to the maximum pixel size
        /// when one is set. addToQueue is false for a file the control made itself, such as an
        /// annotated copy, which replaces the current one in place.
        /// </summary>
        public void SetNewImage(string filePath, bool addToQueue)
        {
            if (addToQueue && MaxImagePixelWidth > 0 && MaxImagePixelHeight > 0)
                filePath = ImageUtils.ResizeImageFile(filePath, (float)MaxImagePixelWidth, (float)MaxImagePixelHeight);
            LoadFileData(new FileData { FilePath = filePath });
        }

        /// <summary>
        /// Fills in the name, type and size of the given file and makes it the value.
        /// </summary>
        public void LoadFileData(FileData fileData)
        {
            var fileSystem = Resolver.Resolve<IFileSystem>();
            Value = new FileData
            {
                FilePath = fileData.FilePath,
                FileName = Path.GetFileNameWithoutExtension(fileData.FilePath),
                FileType = Path.GetExtension(fileData.FilePath),
                FileSize = fileSystem != null ? fileSystem.GetFileSize(fileData.FilePath) : 0
            };
        }

        /// <summary>
        /// Name of the file an annotation of the current image is drawn into.
        /// </summary>
        public string GetAnnotatedImageName()
        {
            return Value == null ? null : Value.FileName + "-annotation.png";
        }

        public void ClearImage()
        {
            Device.BeginInvokeOnMainThread(() => Value = null);
        }

        private void ShowFile(FileData file)
        {
            if (Image != null)
                Image.Source = file == null ? null : ImageSource.FromFile(file.FilePath);
            if (TextBox != null)
            {
                TextBox.Text = file == null ? null : file.FileName;
                TextBox.IsVisible = ShowFileName && file != null;
            }
            if (RemoveButton != null)
                RemoveButton.IsVisible = file != null;
            if (AnnotateButton != null)
                AnnotateButton.IsVisible = file != null;
        }

        public bool IsRequired { get; set; }

        public string Title { get; set; }

        public bool IsValidationFailed { get; set; }

        public string ValidationErrorMessage { get; set; }

        public string ValidationErrorIndicator { get; set; }

        public Color ValidationErrorIndicatorColor { get; set; }

        public string ValidationRegEx { get; set; }

        public bool Validate()
        {
            return !IsRequired || (Value != null && Value.FilePath != null);
        }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            Value = value as FileData;
        }
    }
}
