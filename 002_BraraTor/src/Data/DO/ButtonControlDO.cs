/*
 * Holds a button control's styling as read from the service and turns it into a Xamarin.Forms
 * view. GetRenderedView builds a plain MiracleButton when Icon is empty and a MiracleImageButton
 * showing the resolved icon otherwise, applies colours, fonts, borders and alignments through
 * ControlDO helpers, and adds an underline effect when FontDecoration asks for it. OnBindAction
 * hooks a click action to the button's Clicked event and returns the handler it created;
 * OnUnBindAction needs that same object back to detach it. Other action types go to the base
 * class.
 */
using System;
using Xamarin.Forms;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.BL;

namespace BraraTor.Data.DO
{
    public class ButtonControlDO : ControlDO
    {
        public string Text { get; set; }
        public string TextColor { get; set; }
        public string Type { get; set; }
        public int FontSize { get; set; }
        public string Icon { get; set; }
        public int ButtonRadius { get; set; }
        public int BorderWidth { get; set; }
        public string BorderColor { get; set; }
        public string FontDecoration { get; set; }
        public string FontStyle { get; set; }
        public int XAlign { get; set; }
        public int YAlign { get; set; }

        public ButtonControlDO()
        {
        }

        public ButtonControlDO(MMPServiceClient.ButtonControl buttonControl) : base(buttonControl)
        {
            Text = buttonControl.text;
            TextColor = buttonControl.textColor;
            Type = buttonControl.type;
            // The service font size is truncated to an int, and XAlign and YAlign keep their enum
            // values as ints for GetTextAlignment.
            FontSize = (int)buttonControl.fontSize;
            Icon = buttonControl.icon;
            ButtonRadius = buttonControl.buttonRadius;
            BorderWidth = buttonControl.borderWidth;
            BorderColor = buttonControl.borderColor;
            FontDecoration = buttonControl.fontDecoration;
            FontStyle = buttonControl.fontStyle;
            XAlign = (int) buttonControl.xAlign;
            YAlign = (int)buttonControl.yAlign;
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Data.Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            Xamarin.Forms.View ret = null;

            // Icon alone decides the view type; both branches set text, colour, font style,
            // borders and alignment the same way.
            if (string.IsNullOrEmpty(this.Icon))
            {
                var contentButton = new BraraTor.UI.Controls.MiracleButton();
                contentButton.Text = this.Text;
                contentButton.TextColor = ColorFromHex(this.TextColor, default(Color));
                // A null or empty style is mapped to "none", and the parse ignores case. Any other string
                // that is not a FontAttributes name makes Enum.Parse throw.
                contentButton.FontAttributes = (FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(this.FontStyle) ? "none" : this.FontStyle, true);
                // The font is sized first and then given the parsed attributes, so bold or italic
                // reaches Font as well as FontAttributes.
                contentButton.Font = GetFontSize(this.FontSize, "").WithAttributes(contentButton.FontAttributes);
                contentButton.FontTypeFace = DEFAULTFONT;
                // Only the plain button gets BackgroundImage, resolved against the page context's
                // app rather than this control's.
                contentButton.BackgroundImageSource = AssetManager.ResolveFile(context.AppID, this.BackgroundImage);
                contentButton.BorderRadius = this.ButtonRadius;
                contentButton.BorderWidth = this.BorderWidth;
                contentButton.BorderColor = ColorFromHex(this.BorderColor, default(Color));
                contentButton.XAlign = GetTextAlignment(this.XAlign);
                contentButton.YAlign = GetTextAlignment(this.YAlign);

                ret = contentButton;
            }
            else
            {
                var button = new MiracleImageButton();
                button.Text = this.Text;
                button.TextColor = ColorFromHex(this.TextColor, default(Color));
                button.FontAttributes = (FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(this.FontStyle) ? "none" : this.FontStyle, true);
                button.Font = GetFontSize(this.FontSize, "").WithAttributes(button.FontAttributes);
                button.Source = AssetManager.ResolveFile(context.AppID, this.Icon);
                // The icon is sized from the control's own Height and Width, truncated to int, and
                // is placed to the left of the text.
                button.ImageHeightRequest = (int)this.Height;
                button.ImageWidthRequest = (int)this.Width;
                button.Orientation = XLabs.Enums.ImageOrientation.ImageToLeft;
                button.BorderRadius = this.ButtonRadius;
                button.BorderWidth = this.BorderWidth;
                button.BorderColor = ColorFromHex(this.BorderColor, default(Color));
                button.XAlign = GetTextAlignment(this.XAlign);
                button.YAlign = GetTextAlignment(this.YAlign);
                ret = button;
                
            }
            // The check ignores case, so "Underline" also adds the effect, which is looked up by
            // its registered name.
            if (!string.IsNullOrEmpty(this.FontDecoration) && this.FontDecoration.ToLower() == "underline")
            {
                ret.Effects.Add(Effect.Resolve("MiracleEffects.MiracleUnderlineEffect"));
            }

            return new ViewRendereResult() { View = ret };
        }

        protected override object OnBindAction(Xamarin.Forms.View view, ActionDO actionItem, BraraTor.Data.Bindings.PageContext context, UIActionDelegte handler)
        {
            MiracleButton button = view as MiracleButton;

            // Action types are matched without case; "click" is the only type handled here.
            switch (actionItem.ActionType.ToLower())
            {
                case "click":
                    // Each binding creates a new async delegate that builds fresh ActionArgs on
                    // every click and awaits the supplied handler; the delegate is returned so it
                    // can later be passed to OnUnBindAction.
                    EventHandler theHandler = async (sender, e) =>
                    {
                        await handler(new BraraTor.UI.ActionArgs() { Action = actionItem, Control = this, Page = context.PageDO, UIControl = button, UIPage = context.UIPage, PageContext = context });
                    };

                    button.Clicked += theHandler;
                    return theHandler;

            }

            return base.OnBindAction(view, actionItem, context, handler);
        }
        protected override void OnUnBindAction(Xamarin.Forms.View view, ActionDO actionItem, BraraTor.Data.Bindings.PageContext context, object handler)
        {
            MiracleButton button = view as MiracleButton;

            switch (actionItem.ActionType.ToLower())
            {
                case "click":
                    // Removing a delegate instance that was never added, or a null one, detaches
                    // nothing, so the exact object returned by OnBindAction must be passed back.
                    button.Clicked -= handler as EventHandler;

                    break;
            }

            // The base call runs for every action type, including click.
            base.OnUnBindAction(view, actionItem, context, handler);
        }

    }
}
