using System.IO;
using Android.Graphics;
using Android.Media;
using BraraTor.UI;

namespace BraraTor.Droid.UI
{
    class ImageLibrary : IImageLibrary
    {
        /// <summary>
        /// JPEG quality on Android's 0 to 100 scale.
        /// </summary>
        public const int JPEG_QUALITY = 93;

        /// <summary>
        /// This method loads an image and resizes it, keeping the Exif headers intact along with orientation
        /// </summary>
        /// <returns>The and resize bitmap.</returns>
        /// <param name="fileName">File name.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public static Bitmap LoadAndResizeBitmap(string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            // With InJustDecodeBounds set, only the dimensions are read into options and no pixels
            // are decoded.
            BitmapFactory.DecodeFile(fileName, options);


            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;
            // A sample size of 1 decodes at full size when the image already fits.
            int inSampleSize = 1;

            // Next we calculate the ratios for height/width
            if (outHeight > height || outWidth > width)
            {
                // The ratio comes from the shorter side, with integer division. Example: 4000x3000
                // into 800x600 gives 3000 / 600 = 5. The target width and height must be non-zero
                // once the image exceeds them.
                if (outWidth > outHeight)
                    inSampleSize = outHeight / height;
                else
                    inSampleSize = outWidth / width;
            }

            // And resize our image
            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);

            Matrix mtx = new Matrix();

            // Now read any EXIF data, specifically orientation
            var exif = new ExifInterface(fileName);
            string orientation = exif.GetAttribute(ExifInterface.TagOrientation);
            // Rotate or flip the image if necessary
            if (orientation != null)
            {
                // EXIF orientation values 3, 6 and 8 are rotations; the mirrored values 2, 4, 5
                // and 7 are not flipped.
                switch (orientation)
                {
                    case "0":
                    case "1":
                    case "2":
                    case "4":
                    case "5":
                    case "7":
                        // These orientations are left as they are
                        break;

                    case "3": // We need to do a 180 rotate
                        mtx.PreRotate(180);
                        resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, mtx, false);
                        mtx.Dispose();
                        mtx = null;
                        break;

                    case "6": // We need to do a 90 degree rotate
                        mtx.PreRotate(90);
                        resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, mtx, false);
                        mtx.Dispose();
                        mtx = null;
                        break;

                    case "8": // We need to do a 270 degree rotate
                        mtx.PreRotate(270);
                        resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, mtx, false);
                        mtx.Dispose();
                        mtx = null;
                        break;

                    // Any value not listed above is treated like 6 and rotated 90 degrees.
                    default:
                        mtx.PreRotate(90);
                        resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, mtx, false);
                        mtx.Dispose();
                        mtx = null;
                        break;
                }
            }
            else
            {
                // A file with no orientation tag, such as a PNG, is upright and left as it is.
                mtx.Dispose();
                mtx = null;
            }
            return resizedBitmap;
        }

        public Stream ResizeImage(string filePath, float width, float height, bool png = false)
        {
            MemoryStream ms = new MemoryStream();

            // The bitmap is disposed once compressed; the caller owns the returned stream.
            using (Bitmap bitmap = LoadAndResizeBitmap(filePath, (int)width, (int)height))
            {
                if (png)
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                }
                else
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, JPEG_QUALITY, ms);
                }

                ms.Flush();
                // Rewound so the caller reads the encoded image from the start.
                ms.Position = 0;
            }

            return ms;
        }

        public Stream MergeImages(string imagePath1, string imagePath2, float width, float height, bool png = false)
        {
            // Both files are decoded at full size, with no sampling or EXIF rotation.
            Bitmap bm1 = BitmapFactory.DecodeFile(imagePath1);
            Bitmap bm2 = BitmapFactory.DecodeFile(imagePath2);

            MemoryStream ms = new MemoryStream();
            using (Bitmap bitmap = MergeBitmaps(bm1, bm2, (int)width, (int)height))
            {
                if (png)
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                }
                else
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, JPEG_QUALITY, ms);
                }

                ms.Flush();
                ms.Position = 0;
            }

            return ms;
        }

        internal Bitmap MergeBitmaps(Bitmap background, Bitmap foreground, int width, int height)
        {
            // The output is exactly width by height; both images are drawn unscaled at the
            // top-left, foreground over background, and anything beyond the bounds is cut off.
            Bitmap newBitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(newBitmap);
            canvas.DrawBitmap(background, 0, 0, null);
            canvas.DrawBitmap(foreground, 0, 0, null);
            return newBitmap;
        }
    }
}
