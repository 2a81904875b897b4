/*
 * Describes a barcode scanner made of a camera button, an optional gallery button and a code text
 * box, and renders it as a MiracleBarcodeScanner. The service-model constructor builds a child
 * ButtonControlDO or TextBoxControlDO for each part that is present and records the button IDs.
 * Those child objects are [Ignore]d, so only the IDs and layout strings reach SQLite. Rendering
 * renders each child first, hands the views to the scanner and only then calls ProcessControl.
 */
using BraraTor.UI.Controls;
using BraraTor.Data.Bindings;
using System.Linq;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;
using Xamarin.Forms;
using System;
using BraraTor.BL;
using BraraTor.UI.Utils;

namespace BraraTor.Data.DO
{
    public class BarcodeScannerControlDO : ControlDO
    {
        public int CameraButtonID { get; set; }

        public int GalleryButtonID { get; set; }

        public string ButtonPosition { get; set; }

        public string PreferredCamera { get; set; }

        [Ignore]
        public ButtonControlDO CameraButtonControlDO { get; set; }

        [Ignore]
        public ButtonControlDO GalleryButtonControlDO { get; set; }

        [Ignore]
        public ImageControlDO ImageControlDO { get; set; }

        [Ignore]
        public TextBoxControlDO TextboxControlDO { get; set; }

        /// <summary>
        /// Hides the base Enabled so that enabling or disabling the scanner also updates each
        /// button that exists. Because it hides rather than overrides, the buttons follow only when
        /// the setter is reached through a BarcodeScannerControlDO reference.
        /// </summary>
        public new bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                if (CameraButtonControlDO != null)
                {
                    CameraButtonControlDO.Enabled = value;
                }

                if (GalleryButtonControlDO != null)
                {
                    GalleryButtonControlDO.Enabled = value;
                }
            }
        }

        public BarcodeScannerControlDO()
        {
        }

        /// <summary>
        /// A missing part leaves its DO null and its ID at 0.
        /// </summary>
        public BarcodeScannerControlDO(BarCodeReaderControl barcodeReaderControl) : base(barcodeReaderControl)
        {
            this.ButtonPosition = barcodeReaderControl.buttonPosition;
            this.PreferredCamera = barcodeReaderControl.preferredCamera;

            if (barcodeReaderControl.cameraButton != null)
            {
                CameraButtonControlDO = new ButtonControlDO(barcodeReaderControl.cameraButton);
                CameraButtonID = barcodeReaderControl.cameraButton.ID;
            }
            if (barcodeReaderControl.galleryButton != null)
            {
                GalleryButtonControlDO = new ButtonControlDO(barcodeReaderControl.galleryButton);
                GalleryButtonID = barcodeReaderControl.galleryButton.ID;
            }

            if (barcodeReaderControl.codeTextbox != null)
            {
                TextboxControlDO = new TextBoxControlDO(barcodeReaderControl.codeTextbox);
            }
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleBarcodeScanner barcode = new MiracleBarcodeScanner();

            ButtonControlDO cameraButton = this.CameraButtonControlDO;
            ButtonControlDO galleryButton = this.GalleryButtonControlDO;

            // Child views are created through the children's own RenderView with the same metadata
            // and context, so their appearance is set by those DOs.
            barcode.CameraButton = (MiracleButton)cameraButton.RenderView(metaData, context);
            if (galleryButton != null)
                barcode.GalleryButton = (MiracleButton)galleryButton.RenderView(metaData, context);

            barcode.ButtonPosition = this.ButtonPosition;
            barcode.PreferredCamera = this.PreferredCamera;

            TextBoxControlDO textboxControl = this.TextboxControlDO;
            barcode.TextBox = (MiracleEntry)textboxControl.RenderView(metaData, context);

            // ProcessControl runs once every part and setting has been assigned, and padding is
            // applied last.
            barcode.ProcessControl();
            barcode.Padding = GetThickness(Padding);

            return new ViewRendereResult() { View = barcode };
        }

        /// <summary>
        /// Reads the "maxImageResolution" app setting and splits it on 'x', so "1024x768" yields
        /// ["1024","768"]. A non-empty stored value wins over DefaultValue, and the first matching
        /// setting is used if several share the key. Null is returned when there are no settings,
        /// the key is absent, or both values are empty.
        /// </summary>
        public string[] GetMaxImageResolution(AppMetaDataDO metaData)
        {
            if (metaData.AppSettings != null)
            {
                AppSettingDO maxRes = metaData.AppSettings.FirstOrDefault(p => p.Key == "maxImageResolution");

                if (maxRes != null)
                {
					if (maxRes.Data != null && !string.IsNullOrEmpty(maxRes.Data.Value))
                        return maxRes.Data.Value.Split('x');
					else if (!string.IsNullOrEmpty(maxRes.DefaultValue))
                        return maxRes.DefaultValue.Split('x');
                }
            }
            return null;
        }

        public override void OnDestroy(View view, PageContext context)
        {
            base.OnDestroy(view, context);
        }
    }
}
