/*
 * Scales font sizes to the current device and builds Font values, optionally with a custom font
 * face. A device-info service is resolved once when the class is first used. Integer sizes pass
 * through CalculateSize, while NamedSize values keep the platform's own system size unscaled. When
 * a font name is given, Device.OnPlatform picks the iOS, Android or Windows argument, and only the
 * Windows one is turned into a bundled .ttf asset path.
 */
using BraraTor.Platform;
using Xamarin.Forms;
using XLabs.Ioc;
using BraraTor.Logging;
using System;

namespace BraraTor.UI.Utils
{
    public class FontManager
    {
        /// <summary>
        /// If nothing is registered this stays null, and CalculateSize then returns every size
        /// unchanged.
        /// </summary>
        static IDeviceInfo device = Resolver.Resolve<IDeviceInfo>();

        public static double FontSizeByDevice(int fontSize)
        {
            return CalculateSize(fontSize);
        }

        public static double FontSizeByDevice(NamedSize namedSize)
        {
            return Font.SystemFontOfSize(namedSize).FontSize; ;
        }

        public static Font FontByDevice(int fontSize, string fontName = "")
        {
            var size = CalculateSize(fontSize);
            // A null or empty name both fall back to the system font here.
            if (!string.IsNullOrEmpty(fontName))
            {
                return Device.OnPlatform<Font>(Font.OfSize(fontName, size),
                                               Font.OfSize(fontName, size),
                                               Font.OfSize(@"\Assets\Fonts\" + fontName + ".ttf#" + fontName, size));
            }
            else
            {
                return Font.SystemFontOfSize(size);
            }
        }

        public static Font FontByDevice(NamedSize namedSize, string fontName = "")
        {
            // Only an exact empty string selects the system font, so a null name takes the
            // custom-font branch.
            if (fontName != "")
            {
                return Device.OnPlatform<Font>(Font.OfSize(fontName, namedSize),
                                               Font.OfSize(fontName, namedSize),
                                               Font.OfSize(@"\Assets\Fonts\" + fontName + ".ttf#" + fontName, namedSize));
            }
            else
            {
                return Font.SystemFontOfSize(namedSize);
            }
        }

        /// <summary>
        /// Model checks come first and win over the UWP tablet and OS checks. For example, 20 gives
        /// 18 on an iPhone and 24 on an iPad or a Windows device. Any exception is logged and the
        /// size is returned unscaled.
        /// </summary>
        static double CalculateSize(double i)
        {
            try
            {
				if (device != null)
				{
					if (!string.IsNullOrEmpty(device.Model))
					{
						if (device.Model.ToLower().Contains("iphone"))
						{
							return i - 0.1 * i;
						}
						else if (device.Model.ToLower().Contains("ipad"))
						{
							return i + 0.2 * i;
						}
					}
                    // Reached when Model is empty or names neither iPhone nor iPad.
                    if (Device.Idiom == TargetIdiom.Tablet && Device.RuntimePlatform == Device.UWP)
                    {
                        return i + 0.2 * i;
                    }
					else if (!string.IsNullOrEmpty(device.OperatingSystem) && device.OperatingSystem.ToLower().Contains("microsoft"))
					{  
						return i + 0.2 * i; 
					}
				}
            }
            catch (Exception ex)
            {
                Logger.GetInstance("FontManager").error("Error occured in FontManager.CalculateSize", ex);
            }
            return i;
        }
    }
}
