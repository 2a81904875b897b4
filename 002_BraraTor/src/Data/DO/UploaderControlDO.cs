using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Compound control that joins a browse button and the text box showing the chosen file; the
    /// upload itself is a trigger on the page.
    /// </summary>
    public class UploaderControlDO : ControlDO
    {
        public string ButtonPosition { get; set; }
        public string Text { get; set; }
        public string TextColor { get; set; }
        public string Icon { get; set; }
        public string Type { get; set; }

        [Ignore]
        public ButtonControlDO BrowseButtonControlDO { get; set; }

        [Ignore]
        public ImageControlDO ImageControlDO { get; set; }

        [Ignore]
        public TextBoxControlDO TextboxControlDO { get; set; }

        public UploaderControlDO()
        {
        }

        public UploaderControlDO(UploaderControl uploaderControl) : base(uploaderControl)
        {
            ButtonPosition = uploaderControl.buttonPosition;
            Text = uploaderControl.text;
            TextColor = uploaderControl.textColor;
            Icon = uploaderControl.icon;
            Type = uploaderControl.type;
            if (uploaderControl.browseButton != null)
            {
                BrowseButtonControlDO = new ButtonControlDO(uploaderControl.browseButton);
            }
            if (uploaderControl.textBox != null)
            {
                TextboxControlDO = new TextBoxControlDO(uploaderControl.textBox);
            }
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var uploader = new MiracleUploader();
            if (BrowseButtonControlDO != null)
                uploader.BrowseButton = (MiracleButton)BrowseButtonControlDO.RenderView(metaData, context);
            if (TextboxControlDO != null)
                uploader.TextBox = (MiracleEntry)TextboxControlDO.RenderView(metaData, context);
            uploader.ButtonPosition = ButtonPosition;
            uploader.ProcessControl();
            return new ViewRendereResult() { View = uploader };
        }
    }
}
