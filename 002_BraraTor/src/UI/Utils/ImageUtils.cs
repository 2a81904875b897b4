/*
 * Resizes, merges and loads images through platform services taken from the IoC container. The
 * resize and merge methods get a result stream from IImageLibrary, rewind it, and copy it into a
 * file opened through IFileSystem. Errors are logged rather than thrown, so a path is returned
 * even when nothing was written. When no image library is registered, no work is done and the
 * input path comes back resolved.
 */
using System;
using System.IO;
using XLabs.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraraTor.Data;
using BraraTor.Platform;
using BraraTor.Logging;
using System.Collections.Generic;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BraraTor.UI.Utils
{
	public class ImageUtils
	{
		private static Logger log = Logger.GetInstance("ImageUtils");
		/// <summary>
		/// Without overwrite the output goes beside the source with "-thumb" added, so "photo.jpg"
		/// becomes "photo-thumb.jpg".
		/// </summary>
		public static string ResizeImageFile(string filePath, float width, float height, bool overwrite = false, bool png = false)
		{
			string ret = filePath;
			IFileSystem fs = Resolver.Resolve<IFileSystem>();
			IImageLibrary imageLib = Resolver.Resolve<IImageLibrary>();
			if (imageLib != null)
			{
				try
				{
					filePath = fs.GetFilePath(filePath);
					using(Stream ins = imageLib.ResizeImage(filePath, width, height, png))
					{
						// Rewinding makes CopyTo start at the first byte whatever position the
						// library left the stream at.
						ins.Position = 0;
						string wo = Path.GetFileNameWithoutExtension(filePath);
						if (!overwrite)
						{
							// Replace acts on every occurrence of the base name within the file
							// name.
							ret = Path.Combine(fs.GetFilePath(Path.GetFileName(filePath).Replace(wo, wo + "-thumb")));
						}

						using (Stream outs = fs.OpenWrite(ret))
						{
							ins.CopyTo(outs);
							ins.Flush();
							ins.Dispose();
							outs.Flush();
							outs.Dispose();
						}
					}
				}
				catch (Exception e)
				{
					log.error("Error on photo resizing", e);
				}
			}
			return fs.GetFilePath(ret);
		}

		public static string MergeImages(string imagePath1, string imagePath2, float width, float height, bool png = false)
		{
			// The merged image is written over imagePath2, and that same path is returned.
			string ret = imagePath2;
			IFileSystem fs = Resolver.Resolve<IFileSystem>();
			IImageLibrary imageLib = Resolver.Resolve<IImageLibrary>();
			if (imageLib != null)
			{
				try
				{
					using(Stream ins = imageLib.MergeImages(imagePath1, imagePath2, width, height, png))
					{
						ins.Position = 0;

						using (Stream outs = fs.OpenWrite(ret, true))
						{
							ins.CopyTo(outs);
							ins.Flush();
							ins.Dispose();
							outs.Flush();
							outs.Dispose();
						}
					}
				}
				catch(Exception e)
				{
					log.error("Error on photo merging", e);
				}
			}
			return fs.GetFilePath(ret, true, true);
		}

		public static ImageSource GetImageSource(string filename)
		{
			IImageSourceUtils imageSourceUtils = Resolver.Resolve<IImageSourceUtils>();
			// Falls back to the shared ImageSourceUtils implementation when no platform version is
			// registered.
			if (imageSourceUtils == null)
			{
				imageSourceUtils = new ImageSourceUtils();
			}
			return imageSourceUtils.GetImageSource(filename);
		}	
	}
}
