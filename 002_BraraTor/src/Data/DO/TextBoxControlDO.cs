/*
 * Turns a text box control's stored text, label, keyboard type, colors and font into either a
 * single-line entry or a multi-line editor for a dynamic page. The copying constructor reads every
 * setting from the service TextBoxControl. GetRenderedView only picks the view class by LineCount,
 * and SetProperties fills in the chosen view after the base class has applied its shared settings.
 * OnBindAction hooks the "completed" action to an entry's Completed event and returns the handler,
 * which OnUnBindAction later receives to detach it.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.UI.Utils;
using System;
using Xamarin.Forms;
namespace BraraTor.Data.DO
{
    public class TextBoxControlDO : ControlDO
    {
        public TextBoxControlDO() : base()
        { }

        public TextBoxControlDO(TextBoxControl textBoxControl) : base(textBoxControl)
        {
            AutoSize = textBoxControl.autoSize;
            LabelPosition = textBoxControl.labelPosition;
            LabelText = textBoxControl.labelText;
            ShowLabel = textBoxControl.showLabel;
            Text = textBoxControl.text;
            Type = textBoxControl.type;
            //editor-related stuff:
            TextColor = textBoxControl.textColor;
            PlaceholderTextColor = textBoxControl.placeholderColor;
            LineCount = textBoxControl.lineCount;
            FontSize = textBoxControl.fontSize;
            FontDecoration = textBoxControl.fontDecoration;
            FontName = textBoxControl.fontName;
            FontStyle = textBoxControl.fontStyle;
            MinHeight = textBoxControl.minHeight;
        }

        public string TextColor { get; set; }

        public string PlaceholderTextColor { get; set; }



        #region TEXTBOX EDITOR

        public bool AutoSize { get; set; }

        public string LabelPosition { get; set; }

        public string LabelText { get; set; }

        public bool ShowLabel { get; set; }

        public string Text { get; set; }

        public string Type { get; set; }

        // needed for flagging between entry and editor control (editor control has more than one line)
        public int LineCount { get; set; }

        public decimal FontSize { get; set; }

        public string FontDecoration { get; set; }

        public string FontName { get; set; }

        public string FontStyle { get; set; }


        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            View view;

            // A LineCount above 1 picks the editor; 0 or 1 gives an entry. SetProperties repeats
            // the same test to cast the view back.
            if (LineCount > 1)
                view = new MiracleEditor();
            else
                view = new MiracleEntry();

            var viewRenderResult = new ViewRendereResult() { View = view};


            return viewRenderResult;

        }

        protected override void SetProperties(View view, AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID)
        {
            base.SetProperties(view, metaData, context, isListViewCell, instanceID);

            // A null Type acts as "default", and lowering the case here lets "Email" and "email"
            // reach the same keyboard.
            var type = (Type ?? "default").ToLower();

            if (LineCount > 1)
            {
                // editor control
                MiracleEditor editor = view as MiracleEditor;
                // MinHeight, set in the constructor, becomes the minimum height request.
                editor.MinimumHeightRequest = (double)MinHeight;
                // The label text is shown only as a placeholder, and only when ShowLabel is true.
                if (ShowLabel)
                    editor.Placeholder = LabelText;

                // The editor has no password branch, so "password" here falls through to
                // Keyboard.Default.
                editor.Keyboard = TypeToKeyboard(type);
                editor.Text = Text;
                editor.TextColor = ColorFromHex(TextColor, default(Color));
                editor.PlaceholderTextColor = ColorFromHex(PlaceholderTextColor, default(Color));

                // With no placeholder color of its own, the placeholder takes the text color at
                // 60% of its alpha, so opaque text gives a placeholder alpha of 0.6.
                if (editor.PlaceholderTextColor == Color.Default && editor.TextColor != Color.Default)
                    editor.PlaceholderTextColor = editor.TextColor.MultiplyAlpha(0.6);

                // Disabled text fades to 30% of its alpha and a non-default background to 20%, so
                // an alpha of 1.0 becomes 0.3 and 0.2.
                if (!Enabled)
                {
                    if (editor.TextColor != Color.Default)
                        editor.TextColor = editor.TextColor.MultiplyAlpha(0.3);

                    if (editor.BackgroundColor != Color.Default)
                        editor.BackgroundColor = editor.BackgroundColor.MultiplyAlpha(0.2);
                }

                // FontStyle is parsed case-insensitively, so "bold" and "Bold" both work. A null
                // or empty style means none, but a name that is not a FontAttributes value throws.
                editor.Font = FontManager.FontByDevice((int)FontSize, FontName)
                    .WithAttributes((FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(FontStyle) ? "none" : FontStyle, true));
            }
            else
            {
                // entry control
                MiracleEntry entry = view as MiracleEntry;
                if (ShowLabel)
                    entry.Placeholder = LabelText;

                entry.Text = Text;
                entry.TextColor = ColorFromHex(TextColor, default(Color));
                entry.PlaceholderTextColor = ColorFromHex(PlaceholderTextColor, default(Color));

                if (entry.PlaceholderTextColor == Color.Default && entry.TextColor != Color.Default)
                    entry.PlaceholderTextColor = entry.TextColor.MultiplyAlpha(0.6);

                if (!Enabled)
                {
                    if (entry.TextColor != Color.Default)
                        entry.TextColor = entry.TextColor.MultiplyAlpha(0.3);

                    if (entry.BackgroundColor != Color.Default)
                        entry.BackgroundColor = entry.BackgroundColor.MultiplyAlpha(0.2);
                }

                // The (int) cast truncates the size, so 14.7 becomes 14; the style is parsed by
                // the same rules as the editor's.
                entry.Font = FontManager.FontByDevice((int)FontSize, FontName)
                        .WithAttributes((FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(FontStyle) ? "none" : FontStyle, true));

                // A password type only masks the input and leaves the keyboard unchanged; every
                // other type goes through TypeToKeyboard.
                if (type == "password")
                    entry.IsPassword = true;

                else
                    entry.Keyboard = TypeToKeyboard(type);
            }

        }

        /// <summary>
        /// Expects a lowercased type; "default" and any unknown string, including "password", yield
        /// Keyboard.Default.
        /// </summary>
        private Keyboard TypeToKeyboard(string type)
        {
            switch (type)
            {

                case "default":
                    break;

                case "number":
                    return Keyboard.Numeric;

                case "email":
                    return Keyboard.Email;

                case "chat":
                    return Keyboard.Chat;

                case "url":
                    return Keyboard.Url;

                case "telephone":
                    return Keyboard.Telephone;

                case "text":
                    return Keyboard.Text;

            }

            return Keyboard.Default;
        }
        #endregion

        protected override object OnBindAction(View view, ActionDO actionItem, PageContext context, UIActionDelegte handler)
        {

            // Only an entry supports "completed"; for an editor the action falls through to the
            // base binding.
            var entry = view as MiracleEntry;
            // ActionType is matched case-insensitively, so "Completed" also binds here.
            switch (actionItem.ActionType.ToLower())
            {

                case "completed":
                    if (entry == null)
                        break;

                    // Each Completed event passes this control, its page objects and the entry to
                    // the action handler.
                    EventHandler completedHandler = async (sender, e) =>
                    {

                        await handler(new ActionArgs()
                        {
                            Action = actionItem,
                            Control = this,
                            Page = context.PageDO,
                            UIControl = entry,
                            UIPage = context.UIPage,
                            PageContext = context
                        });

                    };
                    entry.Completed += completedHandler;

                    // The same delegate is returned so OnUnBindAction can remove exactly this
                    // subscription; the base binding is not run for this case.
                    return completedHandler;
            }

            return base.OnBindAction(view, actionItem, context, handler);


        }

        protected override void OnUnBindAction(View view, ActionDO actionItem, PageContext context, object handler)
        {
            var entry = view as MiracleEntry;
            switch (actionItem.ActionType.ToLower())
            {

                case "completed":

                    // A handler that is not an EventHandler becomes null through the as cast, and
                    // removing null leaves the event unchanged.
                    if (entry != null)
                        entry.Completed -= handler as EventHandler;
                    break;

            }

            // Unlike binding, unbinding calls the base class for every action type, including
            // "completed".
            base.OnUnBindAction(view, actionItem, context, handler);
        }
    }
}
