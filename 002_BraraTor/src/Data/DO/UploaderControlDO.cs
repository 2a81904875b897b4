/*
 * Builds an upload control from its contract: the text, colors, icon and type, plus an optional
 * browse button and an optional text box, each wrapped in its own control DO. On rendering, these
 * become a horizontal MiracleUploader. The text box stretches to fill the row. Clicking the button
 * opens the photo picker, then stores the picked path on the uploader and shows the file name in
 * the text box. ImageControlDO is not set in this file.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using SQLite.Net.Attributes;
using System.IO;
using Plugin.Media;
using Xamarin.Forms;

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

        /// <summary>
        /// With [Ignore], SQLite.Net does not map these child controls to columns. A row read back
        /// from the database therefore leaves them null, and rendering then skips them.
        /// </summary>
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
            // Both child controls are optional; a missing one is simply left out of the rendered
            // row.
            if (uploaderControl.browseButton != null)
            {
                BrowseButtonControlDO = new ButtonControlDO(uploaderControl.browseButton);
            }
            if (uploaderControl.textBox != null)
            {
                TextboxControlDO = new TextBoxControlDO(uploaderControl.textBox);
            }
        }

        /// <summary>
        /// The text box shows the chosen file's name, next to the browse button (on its left when
        /// ButtonPosition is "left"); the button picks the file from the gallery.
        /// </summary>
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var uploader = new MiracleUploader() { Orientation = StackOrientation.Horizontal };
            // Declared outside the if-block so the button's click handler can write the file name
            // into it; it stays null when there is no text box.
            MiracleEntry textBox = null;
            if (TextboxControlDO != null)
            {
                // The cast assumes the text box DO renders a MiracleEntry; any other view type
                // throws InvalidCastException here.
                textBox = (MiracleEntry)TextboxControlDO.RenderView(metaData, context);
                textBox.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                uploader.Children.Add(textBox);
            }
            if (BrowseButtonControlDO != null)
            {
                var browseButton = (MiracleButton)BrowseButtonControlDO.RenderView(metaData, context);
                // If the user cancels the picker, it yields a null file, and FilePath and the
                // shown text then keep their previous values.
                browseButton.Clicked += async (sender, e) =>
                {
                    // The using block disposes the picked media file once its path has been
                    // copied.
                    using (var file = await CrossMedia.Current.PickPhotoAsync())
                    {
                        if (file != null && file.Path != null)
                        {
                            uploader.FilePath = file.Path;
                            if (textBox != null)
                                textBox.Text = Path.GetFileName(file.Path);
                        }
                    }
                };
                // Only the exact, case-sensitive value "left" puts the button at index 0, before
                // the text box. Any other value, null included, appends it. For example, with a
                // text box present Count is 1, so the button lands at index 1, to its right.
                uploader.Children.Insert(ButtonPosition == "left" ? 0 : uploader.Children.Count, browseButton);
            }
            return new ViewRendereResult() { View = uploader };
        }
    }
}
