/*
 * Shows a popup alert with a title, a message, an OK button and an optional cancel button, and
 * records which button closed it. The two constructors differ in how the title colour is given: as
 * a hex string or as a Color. The Color constructor also sizes the buttons and centres the content
 * through padding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using BraraTor.Localization;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages.Animations;
using BraraTor.Data;
using BraraTor.UI.Utils;
using App = Xamarin.Forms.Application;

namespace BraraTor.UI.Modal
{
    /// <summary>
    /// 
    /// Modal ald function 
    /// 
    /// </summary>

    public partial class AlertPage : PopupPage
    {
        /// <summary>
        /// True after OK closes the popup and false after Cancel; false until a button is pressed.
        /// </summary>
        public bool success;

        public AlertPage(string header, string message, string okText, string cancelText = null, string color = null)
        : base(new MovingAnimation()) {

            InitializeComponent();

            // A null header is shown as a single space.
            this.lbTitle.Text = header ?? " ";
            // The hex string, or the header menu text colour constant when it is null, is parsed
            // with Color.FromHex.
            this.lbTitle.TextColor = Color.FromHex(color ?? PlatformConstants.HEADER_MENU_TEXT_COLOR);
            this.lbMessage.Text = message;

            btnOk.Text = okText;

            //Action Cancel button
            if (cancelText != null) {
                // The cancel button is shown only when cancel text is given.
                btnCancel.IsVisible = true;
                this.btnCancel.Text = cancelText;
            }
        }

        public AlertPage(string header, string message, string okText, string cancelText = null, Color? color = null)
        : base(new MovingAnimation()) {

            InitializeComponent();

            this.lbTitle.Text = header ?? " ";
            // A null Color falls back to the header menu text colour constant.
            this.lbTitle.TextColor = color ?? Color.FromHex(PlatformConstants.HEADER_MENU_TEXT_COLOR);
            this.lbMessage.Text = message;

            btnOk.Text = okText;

            //Action Cancel button
            if (cancelText != null) {
                btnCancel.IsVisible = true;
                this.btnCancel.Text = cancelText;
            }

            // Reads the size of the application's main page, which must already exist when the
            // alert is created.
            var h = App.Current.MainPage.Height;
            var w = App.Current.MainPage.Width;

            var act = this.FindByName<StackLayout>("actionButtons");
            // When an actionButtons layout exists, its spacing is 15 and each button is 6 × 15 =
            // 90 wide.
            var btnSize = 15;
            if (act != null) {
                act.SetValue(StackLayout.SpacingProperty, btnSize);
                btnOk.SetValue(Button.WidthRequestProperty, btnSize * 6);
                btnCancel.SetValue(Button.WidthRequestProperty, btnSize * 6);
            }
            
            // Equal padding on opposite sides centres an area of the virtual size. For example, if
            // the page were 400 wide and VIRTUAL_WIDTH 320, the left and right padding would each
            // be (400 − 320) / 2 = 40.
            Padding = new Thickness((w- MiracleRatioSlate.VIRTUAL_WIDTH)/2, (h - MiracleRatioSlate.VIRTUAL_HEIGHT)/2, (w - MiracleRatioSlate.VIRTUAL_WIDTH) / 2, (h - MiracleRatioSlate.VIRTUAL_HEIGHT) /2);
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // Any sender other than the cancel button counts as success. Removal of the popup is
            // started but not awaited.
            success = !ReferenceEquals(sender, btnCancel);
            PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
