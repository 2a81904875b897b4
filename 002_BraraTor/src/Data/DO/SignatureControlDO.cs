/*
 * Turns a signature control's stored settings into a signature pad view for a dynamic page. The
 * copying constructor takes color, image URI and name from the service SignatureControl.
 * GetRenderedView builds the pad from the color and the Enabled flag, and names its image file by
 * the control ID.
 */
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class SignatureControlDO : ControlDO
    {
        public SignatureControlDO() : base()
        { }

        public SignatureControlDO(SignatureControl signatureControl) : base(signatureControl)
        {
            Color = signatureControl.signatureColor;
            ImageUri = signatureControl.signatureImageUri;
            Name = signatureControl.signatureName;
        }

        public string Color { get; set; }

        public string ImageUri { get; set; }

        public string Name { get; set; }


        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            // A null Color gives black strokes; otherwise ColorFromHex converts the hex string,
            // with default(Color) passed as fallback. Stroke width is 1 on iOS and 2 on Android
            // and Windows Phone.
            View view = new MiracleSignaturePad
            {
                StrokeColor = Color != null ? ColorFromHex(Color, default(Xamarin.Forms.Color)) : Xamarin.Forms.Color.Black,
                StrokeWidth = Device.OnPlatform<int>(1, 2, 2)
            };
            view.IsEnabled = this.Enabled;


            MiracleSignaturePad miracleSignaturePad = ((MiracleSignaturePad)view);
            miracleSignaturePad.GenerateImageFileName(this.ID);

            return new ViewRendereResult() { View = view };
        }
    }
}
