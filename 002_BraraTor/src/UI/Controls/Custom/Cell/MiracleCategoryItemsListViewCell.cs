/*
 * Builds a list row with a bound page title on the left and, on the right, download and update
 * icons whose visibility follows the row's data, plus a fixed arrow image. The constructor creates
 * every control, nests them in a horizontal row placed above a separator, and assigns the result
 * to View. All bindings resolve against the cell's BindingContext. Dispose and the finalizer only
 * drop this cell's field references to the controls.
 */
using System;

using Xamarin.Forms;

using BraraTor.UI.Controls.Base;
using BraraTor.UI.Utils;

namespace BraraTor.UI.Controls.Custom.Cell
{

    internal class MiracleCategoryItemsListViewCell : MiracleViewCell, IDisposable
    {
        #region Contructor

        /// <summary>
        /// Image sources come from the caller, so rows can share the same instances. Each icon is
        /// 26 device-scaled pixels high via SizeManager.PixelsByDevice, truncated to int.
        /// </summary>
        public MiracleCategoryItemsListViewCell(ImageSource downloadIconSource, ImageSource updateIconSource, ImageSource rightArrowSource)
        {
            this.pageTitle = new MiracleLabel()
            {
                Font = FontManager.FontByDevice(13, this.T.DefaultBoldFontName),
                FontTypeFace = this.T.DefaultBoldFontName,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = this.T.NormalTextColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "pageTitleId",
                AutomationId = "pageTitleId"
            };
            // TitleColor from the binding context can replace the theme's NormalTextColor set just
            // above.
            this.pageTitle.SetBinding(Label.TextColorProperty, new Binding("TitleColor"));
            this.pageTitle.SetBinding(Label.TextProperty, new Binding("PageTitle"));

            this.downloadIcon = new MiracleImage()
            {
                Aspect = Aspect.AspectFit,
                Source = downloadIconSource,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = (int)SizeManager.PixelsByDevice(26),
                IsClickable = false,
                StyleId = "downloadId",
                AutomationId = "downloadId"
            };
            // Shown only while NeedsDownload is true. The update icon below uses its own flag, so
            // both icons can appear at once.
            this.downloadIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("NeedsDownload"));

            this.updateIcon = new MiracleImage()
            {
                Aspect = Aspect.AspectFit,
                Source = updateIconSource,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = (int)SizeManager.PixelsByDevice(26),
                IsClickable = false,
                StyleId = "updateId",
                AutomationId = "updateId"
            };
            this.updateIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("NeedsUpdate"));

            // The arrow has no binding and is always visible.
            this.rightArrow = new MiracleImage()
            {
                Aspect = Aspect.AspectFit,
                Source = rightArrowSource,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = (int)SizeManager.PixelsByDevice(26),
                IsClickable = false,
                StyleId = "arrowId",
                AutomationId = "arrowId"
            };

            // Padding is left 10, top 5, right 1, bottom 5. The title group expands to take spare
            // width, which pushes the icon group to the right edge.
            this.cell = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10, 5, 1, 5),
                Spacing = 10,
                Children = {
                    new StackLayout () {
						Orientation = StackOrientation.Horizontal,
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						Children = { pageTitle }
					},
					new StackLayout () {
						Orientation = StackOrientation.Horizontal,
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.End,
						Spacing = 10,
						Children = { downloadIcon, updateIcon, rightArrow }
					}
				},
                StyleId = "cellId",
                AutomationId = "cellId"
            };

            // One-unit line with no spacing before or after, drawn under the row as the divider
            // between cells.
            this.separator = new MiracleSeparator()
            {
                Color = T.SeparatorColor,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Thickness = 1,
                SpacingBefore = 0,
                SpacingAfter = 0,
            };

            // The cell's content stacks the row first, then the separator, 1 unit apart.
            this.View = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                Children = { cell, separator },
                StyleId = "viewId",
                AutomationId = "viewId"
            };
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Only the fields are cleared. View still holds the layout and its children, so the cell
        /// keeps displaying.
        /// </summary>
        public void Dispose()
        {
            this.pageTitle = null;
            this.downloadIcon = null;
            this.updateIcon = null;
            this.rightArrow = null;
            this.cell = null;
            this.separator = null;
        }

        /// <summary>
        /// The finalizer repeats the same field clearing as Dispose.
        /// </summary>
        ~MiracleCategoryItemsListViewCell()
        {
            this.pageTitle = null;
            this.downloadIcon = null;
            this.updateIcon = null;
            this.rightArrow = null;
            this.cell = null;
            this.separator = null;
        }

        #endregion

        #region Components

        /// <summary>
        /// Held as fields so that Dispose and the finalizer can clear them. The constructor is
        /// their only other writer.
        /// </summary>
        private MiracleLabel pageTitle;
        private MiracleImage downloadIcon;
        private MiracleImage updateIcon;
        private MiracleImage rightArrow;

        private StackLayout cell;
        private MiracleSeparator separator;

        #endregion
    }
}
