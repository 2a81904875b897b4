/*
 * Turns an image picker definition from the service model into a data object with child button,
 * image and textbox data objects, then renders them as one composite picker view. The constructor
 * builds each child object that the definition supplies. GetRenderedView renders those children,
 * resolves the maximum image size, falling back to the app's "maxImageResolution" setting, and
 * hands them to the picker view. The lifecycle overrides pair each child data object with its
 * rendered view by list position, so the two GetChildren overloads must list children in the same
 * order.
 */
using System;

using Xamarin.Forms;
using System.Collections.Generic;
using BraraTor.MMPServiceClient;
using BraraTor.Data;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.Data.Bindings;
using System.Linq;
using BraraTor.UI.Controls;
using System.ServiceModel;

namespace BraraTor.Data.DO
{
    public class ImagePickerControlDO : ControlDO
    {
        /// <summary>
        /// The child button IDs are plain ints without the Ignore attribute, so SQLite.Net maps
        /// them as columns while the child objects below are left out; each is set only when the
        /// matching button exists, otherwise it stays 0.
        /// </summary>
        public int CameraButtonID { get; set; }
        public int GalleryButtonID { get; set; }
        public int RemoveButtonID { get; set; }
        public int AnnotateButtonID { get; set; }

        public string ButtonPosition { get; set; }
        public string PreferredCamera { get; set; }

        /// <summary>
        /// Shows Selected File Name or not.
        /// If this is true, the image picker control will appear with Textbox so the file name of the selected item can be shown.
        /// Default is false.
        /// </summary>
        public bool ShowFileName { get; set; }
        /// <summary>
        /// Sets Max Image Pixel Width
        /// The width(in pixel) for resizing during image picking process which affects the number of pixel in the resized image.
        /// A value of -1 means the width is taken from the application's maximum image resolution setting.
        /// </summary>
        public decimal MaxImagePixelWidth { get; set; }
        /// <summary>
        /// Sets Max Image Pixel Height
        /// The height(in pixel) for resizing during image picking process which affects the number of pixel in the resized image.
        /// A value of -1 means the height is taken from the application's maximum image resolution setting.
        /// </summary>
        public decimal MaxImagePixelHeight { get; set; }

        public bool EnableAnnotation { get; set; }


        #region child controls

        /// <summary>
        /// Child data objects are excluded from the SQLite.Net table mapping and exist only on
        /// instances built from the service model by the constructor.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        public ButtonControlDO CameraButtonControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public ButtonControlDO GalleryButtonControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public ImageControlDO ImageControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public TextBoxControlDO TextboxControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public ButtonControlDO RemoveButtonControlDO { get; set; }
        [SQLite.Net.Attributes.Ignore]
        public ButtonControlDO AnnotateButtonControlDO { get; set; }

        /// <summary>
        /// Declared with new, so the setter only runs when the object is used through an
        /// ImagePickerControlDO reference; through a ControlDO reference only the base value
        /// changes.
        /// </summary>
        public new bool Enabled
        {
            set
            {
                base.Enabled = value;
                // Only the camera and gallery buttons follow the enabled state; remove, annotate,
                // image and textbox keep their own values.
                if (CameraButtonControlDO != null)
                {
                    CameraButtonControlDO.Enabled = value;
                }
                if (GalleryButtonControlDO != null)
                {
                    GalleryButtonControlDO.Enabled = value;
                }
            }
            get
            {
                return base.Enabled;
            }
        }
        #endregion

        /// <summary>
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public ImagePickerControlDO()
        {

        }

        /// <summary>
        /// This constructor is for internal use. do not call it from your code
        /// </summary>
        public ImagePickerControlDO(ImagePickerControl imagePickerControl) : base(imagePickerControl)
        {
            // The pixel limits are copied as given, so a value of -1 still means "use the app
            // setting" and is only resolved at render time.
            ButtonPosition = imagePickerControl.buttonPosition;
            PreferredCamera = imagePickerControl.preferredCamera;
            ShowFileName = imagePickerControl.showFileName;
            MaxImagePixelWidth = imagePickerControl.maxImagePixelWidth;
            MaxImagePixelHeight = imagePickerControl.maxImagePixelHeight;

            // Each child object is built only when the definition supplies it, so any of these
            // properties may stay null.
            if (imagePickerControl.cameraButton != null)
            {
                CameraButtonControlDO = new ButtonControlDO(imagePickerControl.cameraButton);
                CameraButtonID = imagePickerControl.cameraButton.ID;
            }
            if (imagePickerControl.galleryButton != null)
            {
                GalleryButtonControlDO = new ButtonControlDO(imagePickerControl.galleryButton);
                GalleryButtonID = imagePickerControl.galleryButton.ID;
            }
            if (imagePickerControl.image != null)
            {
                ImageControlDO = new ImageControlDO(imagePickerControl.image);
            }
            if (imagePickerControl.textbox != null)
            {
                TextboxControlDO = new TextBoxControlDO(imagePickerControl.textbox);
            }
            if (imagePickerControl.removeButton != null)
            {
                RemoveButtonControlDO = new ButtonControlDO(imagePickerControl.removeButton);
                RemoveButtonID = imagePickerControl.removeButton.ID;
            }
            if (imagePickerControl.annotateButton != null)
            {
                AnnotateButtonControlDO = new ButtonControlDO(imagePickerControl.annotateButton);
                AnnotateButtonID = imagePickerControl.annotateButton.ID;
            }
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleImagePicker imagePickerView = new MiracleImagePicker();
            // The image, camera button and gallery button are rendered without a null check,
            // unlike remove and annotate, which are optional.
            var image = (MiracleImage)ImageControlDO.RenderView(metaData, context, 0);
            // AspectFit scales the picked image to fit inside the view while keeping its
            // proportions.
            image.Aspect = Aspect.AspectFit;
            imagePickerView.Image = image;

            ButtonControlDO cameraButton = this.CameraButtonControlDO;
            ButtonControlDO galleryButton = this.GalleryButtonControlDO;
            // Children are rendered with instance ID 0 rather than the instanceID passed to this
            // method.
            imagePickerView.CameraButton = (MiracleButton)cameraButton.RenderView(metaData, context, 0);
            imagePickerView.GalleryButton = (MiracleButton)galleryButton.RenderView(metaData, context, 0);

            ButtonControlDO removeButton = this.RemoveButtonControlDO;
            ButtonControlDO annotateButton = this.AnnotateButtonControlDO;
            imagePickerView.RemoveButton = removeButton != null ? (MiracleButton)removeButton.RenderView(metaData, context, 0) : null;
            imagePickerView.AnnotateButton = annotateButton != null ? (MiracleButton)annotateButton.RenderView(metaData, context, 0) : null;

            imagePickerView.ButtonPosition = this.ButtonPosition;
            imagePickerView.PreferredCamera = this.PreferredCamera;

   
            imagePickerView.ShowFileName = this.ShowFileName;

            decimal mPixWidth = 0;
            decimal mPixHeight = 0;
            // The setting must split into exactly two parts; "1024x768" gives 1024 and 768, while
            // "1024X768" does not split because the match on "x" is case-sensitive, leaving both
            // limits at 0.
            var res = GetMaxImageResolution(metaData);
            if (res != null && res.Count() == 2)
            {
                mPixWidth = decimal.Parse(res[0].Trim());
                mPixHeight = decimal.Parse(res[1].Trim());
            }

            // -1 is the marker for "take the app setting"; any other value, including 0, is used
            // as given. For example, width 640 and height -1 with a setting of "1024x768" give a
            // 640 by 768 limit.
            if (this.MaxImagePixelWidth != -1)
            {
                imagePickerView.MaxImagePixelWidth = this.MaxImagePixelWidth;
            }
            else
            {
                imagePickerView.MaxImagePixelWidth = mPixWidth;
            }


            if (this.MaxImagePixelHeight != -1)
            {
                imagePickerView.MaxImagePixelHeight = this.MaxImagePixelHeight;
            }
            else
            {
                imagePickerView.MaxImagePixelHeight = mPixHeight;
            }

            // The textbox view is created only when the file name is shown; the second GetChildren
            // overload includes TextboxControlDO under the same condition, which keeps the two
            // child lists aligned.
            if (imagePickerView.ShowFileName)
            {
                TextBoxControlDO textBox = this.TextboxControlDO;
                imagePickerView.TextBox = (MiracleEntry)textBox.RenderView(metaData, context, 0);   
            }

            // ProcessControl runs after all child views and settings are assigned.
            imagePickerView.ProcessControl(context);
            imagePickerView.Padding = GetThickness(Padding);

            return new ViewRendereResult()
            {
                View = imagePickerView
            };
        }

        /// <summary>
        /// Returns the "maxImageResolution" setting split on "x". The stored Data.Value takes
        /// priority over DefaultValue. The result is null when the app has no settings, the key is
        /// absent, or both values are null or empty.
        /// </summary>
        public string[] GetMaxImageResolution(AppMetaDataDO metaData)
        {

            if(metaData.AppSettings != null)
            {
                AppSettingDO appSetting = metaData.AppSettings.FirstOrDefault(p => p.Key == "maxImageResolution");
                if (appSetting != null)
                {
                    if (appSetting.Data != null && !string.IsNullOrEmpty(appSetting.Data.Value))
                    {
                        return appSetting.Data.Value.Split(new string[] { "x" }, StringSplitOptions.None);
                    }
                    else if (!string.IsNullOrEmpty(appSetting.DefaultValue))
                    {
                        return appSetting.DefaultValue.Split(new string[] { "x" }, StringSplitOptions.None);
                    }

                }
            }

            return null;
        }





        #region lifeycle Methods
        public override void OnDestroy(View view, PageContext context)
        {
            base.OnDestroy(view, context);
        }

        /// <summary>
        /// Lists rendered child views in a fixed order: camera, gallery, image, textbox, remove,
        /// annotate. A null view is skipped, and a null picker yields an empty list.
        /// </summary>
        private List<View> GetChildren(MiracleImagePicker mip)
        {
            if (mip != null)
            {
                List<View> views = new List<View>();
                if (mip.CameraButton != null)
                {
                    views.Add(mip.CameraButton);
                }
                if (mip.GalleryButton != null)
                {
                    views.Add(mip.GalleryButton);
                }
                if (mip.Image != null)
                {
                    views.Add(mip.Image);
                }
                if (mip.TextBox != null)
                {
                    views.Add(mip.TextBox);
                }
                if (mip.RemoveButton != null)
                {
                    views.Add(mip.RemoveButton);
                }
                if (mip.AnnotateButton != null)
                {
                    views.Add(mip.AnnotateButton);
                }

                return views;
            }
            return new List<View>();      
        }


        /// <summary>
        /// The buttons and the image are always rendered; the textbox only when the file name is
        /// shown, and remove and annotate only when present, as in the view list.
        /// </summary>
        private List<ControlDO> GetChildren(ImagePickerControlDO mip)
        {
            if (mip != null)
            {
                // The order here must match the view list above, because the lifecycle loops pair
                // entries by index.
                List<ControlDO> dos = new List<ControlDO>()
                {
                    CameraButtonControlDO,
                    GalleryButtonControlDO,
                    ImageControlDO
                };
                if (ShowFileName)
                {
                    dos.Add(TextboxControlDO);
                }
                if (RemoveButtonControlDO != null)
                {
                    dos.Add(RemoveButtonControlDO);
                }
                if (AnnotateButtonControlDO != null)
                {
                    dos.Add(AnnotateButtonControlDO);
                }
                return dos;
            }
            return new List<ControlDO>();

            
        }

        /// <summary>
        /// Base handling runs first, then each child object gets its own view. For example, with
        /// ShowFileName false, no remove button and an annotate button, both lists are camera,
        /// gallery, image, annotate, so index 3 pairs the annotate object with the annotate view.
        /// </summary>
        protected override void OnChildrenInitialized(View view, PageContext context)
        {
            base.OnChildrenInitialized(view, context);
            MiracleImagePicker mip = view as MiracleImagePicker;
            List<View> views = GetChildren(mip);
            List<ControlDO> dos = GetChildren(this);
            // The loop is bounded by the data object count, so the view list must be at least as
            // long; the camera, gallery and image views are always rendered, which keeps the
            // counts equal.
            for(int i = 0; i < dos.Count;i++)
            {
                dos[i].OnInitialized(views[i], context);
            }      
        }

        /// <summary>
        /// Forwards appearing to each child with the same handler, after the base class has handled
        /// the picker itself.
        /// </summary>
        protected override void OnChildrenAppearing(View view, PageContext context, UIActionDelegte handler)
        {
            base.OnChildrenAppearing(view, context, handler);
            MiracleImagePicker mip = view as MiracleImagePicker;
            List<View> views = GetChildren(mip);
            List<ControlDO> dos = GetChildren(this);
            for (int i = 0; i < dos.Count; i++)
            {
                dos[i].OnAppearing(views[i], context, handler);
            }
        }

        /// <summary>
        /// Forwards disappearing to each child in the same index pairing as initialization.
        /// </summary>
        protected override void OnChildrenDisappearing(View view, PageContext context)
        {
            base.OnChildrenDisappearing(view, context);
            MiracleImagePicker mip = view as MiracleImagePicker;
            List<View> views = GetChildren(mip);
            List<ControlDO> dos = GetChildren(this);
            for (int i = 0; i < dos.Count; i++)
            {
                dos[i].OnDisappearing(views[i], context);
            }
        }

        /// <summary>
        /// Forwards destruction to each child after the base class, using the same ordered pairing.
        /// </summary>
        protected override void OnChildrenDestroy(View view, PageContext context)
        {
            base.OnChildrenDestroy(view, context);
            MiracleImagePicker mip = view as MiracleImagePicker;
            List<View> views = GetChildren(mip);
            List<ControlDO> dos = GetChildren(this);
            for (int i = 0; i < dos.Count; i++)
            {
                dos[i].OnDestroy(views[i], context);
            }
        }
        #endregion
    }
}
