/*
 * Builds a list row whose whole layout is fixed in the constructor: a bound icon, a bound bold
 * name and an arrow image side by side, with a one-unit separator beneath. The icon and name read
 * the row item's Icon and Name through bindings, so they follow whatever object the list sets as
 * the cell's binding context.
 */
using System;

using Xamarin.Forms;

using BraraTor.UI.Controls.Base;
using BraraTor.UI.Utils;

namespace BraraTor.UI.Controls.Custom.Cell
{
    /// <summary>
    /// One category row: its icon, its name and an arrow, over a thin separator. Binds to a
    /// CategoryView (Icon, Name).
    /// </summary>
    public class MiracleCategoryViewCell : MiracleViewCell, IDisposable
    {
        private MiracleImage icon;
        private MiracleLabel name;

        /// <summary>
        /// The arrow source is assigned directly rather than bound, so every cell built with the
        /// same source shows the same arrow whatever its item.
        /// </summary>
        public MiracleCategoryViewCell(ImageSource rightArrowSource)
        {
            icon = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = (int)SizeManager.PixelsByDevice(40),
                WidthRequest = (int)SizeManager.PixelsByDevice(40),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "categoryIconId"
            };
            icon.SetBinding(Image.SourceProperty, new Binding("Icon"));

            name = new MiracleLabel
            {
                Font = FontManager.FontByDevice(15, T.DefaultBoldFontName),
                FontTypeFace = T.DefaultBoldFontName,
                TextColor = T.NormalTextColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "categoryNameId"
            };
            name.SetBinding(Label.TextProperty, new Binding("Name"));

            var rightArrow = new MiracleImage
            {
                Aspect = Aspect.AspectFit,
                Source = rightArrowSource,
                HeightRequest = (int)SizeManager.PixelsByDevice(26),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The outer stack puts the row above the separator, one unit apart; the separator's
            // End alignment keeps it at the bottom when the row grows taller.
            View = new StackLayout
            {
                Spacing = 1,
                Children =
                {
                    new StackLayout
                    {
                        // Padding is left 10, top 5, right 1, bottom 5. The name's StartAndExpand
                        // takes the leftover width, which pushes the arrow to the right edge.
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(10, 5, 1, 5),
                        Spacing = 10,
                        Children = { icon, name, rightArrow }
                    },
                    new MiracleSeparator { Color = T.SeparatorColor, Thickness = 1, SpacingBefore = 0, SpacingAfter = 0, VerticalOptions = LayoutOptions.End }
                }
            };
        }

        /// <summary>
        /// Only the two field references are cleared; the icon and label remain children of View,
        /// so the cell still displays them.
        /// </summary>
        public void Dispose()
        {
            icon = null;
            name = null;
        }
    }
}
