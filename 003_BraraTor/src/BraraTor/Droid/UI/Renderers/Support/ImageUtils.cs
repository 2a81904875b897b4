/*
 * Resizes bitmaps to a target aspect ratio on a background task. FillWithAspect crops away the
 * excess, while FitWithAspect draws the whole image on a larger canvas with bars. Both compare
 * height/width ratios, keep one of the original's dimensions, and use the Alignment to place the
 * crop or the image. Only the aspect ratio of the requested size is used. The output keeps the
 * original pixel scale.
 */
using System.Threading.Tasks;
using Android.Graphics;
using BraraTor.UI.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

namespace BraraTor.Droid.UI.Renderers.Support
{
    /// <summary>
    /// Image utils.
    /// </summary>
    class ImageUtils
    {
        /// <summary>
        /// Fills the with aspect.
        /// </summary>
        public static Task<Bitmap> FillWithAspect(Bitmap image, float newWidth, float newHeight, Alignment _align)
        {
            // Example: a 400x200 image filled to 100x100 with Center gives oRatio 0.5 and newRatio
            // 1, adjWidth 200, projection (400-200)/2 = 100, so the result is the 200x200 area
            // starting at x=100.
            return Task.Run(() =>
            {
                Bitmap newImage = null;

                float oHeight = image.Height;
                float oWidth = image.Width;
                float projection = 0;

                float oRatio = oHeight / oWidth;
                float newRatio = newHeight / newWidth;

                // The divisor sets the crop position: Start gives 0 (start edge), Center gives 2
                // (half the excess on each side, centred), and End gives 1 (the whole excess, far
                // edge).
                int cropAt = _align == Alignment.Start ? 0 : _align == Alignment.Center ? 2 : 1;
                bool switchImage = false;

                // A target taller than the source keeps the full height and crops the width;
                // otherwise it keeps the full width and crops the height.
                if (newRatio > oRatio)
                {
                    float adjWidth = oHeight / newRatio;
                    projection = cropAt > 0 ? (oWidth - (float)adjWidth) / cropAt : cropAt;
                    newWidth = adjWidth; //set pixel values - wide versions
                    newHeight = oHeight;
                    switchImage = true;
                }
                else
                {
                    float adjHeight = newRatio * oWidth;
                    projection = cropAt > 0 ? (oHeight - (float)adjHeight) / cropAt : cropAt;
                    newHeight = adjHeight; //set pixel values - tall versions
                    newWidth = oWidth;
                }

                if (switchImage)
                {
                    // The projection is the crop offset along the shortened axis; Start gives 0,
                    // so the crop begins at the origin.
                    newImage = Bitmap.CreateBitmap(image, (int)projection, 0, (int)newWidth, (int)newHeight);
                }
                else
                {
                    newImage = Bitmap.CreateBitmap(image, 0, (int)projection, (int)newWidth, (int)newHeight);
                }

                return newImage;

            });
        }

        /// <summary>
        /// Fits the with aspect.
        /// </summary>
        public static Task<Bitmap> FitWithAspect(Bitmap image, float newWidth, float newHeight, Alignment _align, Color barColor = default(Color))
        {
            // Example: a 400x200 image fitted to 100x100 with Center gives adjHeight 1*400 = 400
            // and projection (400-200)/2 = 100, so it is drawn at y=100 on a 400x400 canvas.
            return Task.Run(() =>
            {


                float oHeight = image.Height;
                float oWidth = image.Width;
                float projection = 0;

                float oRatio = oHeight / oWidth;
                float newRatio = newHeight / newWidth;

                // The divisor works as in FillWithAspect, but here it places the image inside the
                // extra space instead of choosing a crop.
                int moveAt = _align == Alignment.Start ? 0 : _align == Alignment.Center ? 2 : 1;
                bool switchImage = false;

                // A target wider than the source widens the canvas and adds side bars; otherwise
                // the canvas is heightened and bars go above and below.
                if (newRatio < oRatio)
                {
                    float adjWidth = oHeight / newRatio;
                    projection = moveAt > 0 ? (adjWidth - oWidth) / moveAt : moveAt;
                    newWidth = adjWidth; //set pixel values - wide versions
                    newHeight = oHeight;
                    switchImage = true;
                }
                else
                {
                    float adjHeight = newRatio * oWidth;
                    projection = moveAt > 0 ? (adjHeight - oHeight) / moveAt : moveAt;
                    newHeight = adjHeight; //set pixel values - tall versions
                    newWidth = oWidth;
                }
                Bitmap image2 = Bitmap.CreateBitmap((int)newWidth, (int)newHeight, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(image2);
                // With the default barColor the canvas is left unfilled, so the bar areas keep the
                // new bitmap's initial pixels.
                if (barColor != Color.Default)
                {
                    canvas.DrawColor(barColor.ToAndroid());
                }
                if (switchImage)
                {
                    canvas.DrawBitmap(image, projection, 0, null);

                    return image2;
                }
                else
                {
                    canvas.DrawBitmap(image, 0, projection, null);

                    return image2;
                }
            });
        }
    }
}
