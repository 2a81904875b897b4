/*
 * Scales pixel measures by device model or OS name: iPhone shrinks by 15%, iPad grows by 20%, and
 * a "microsoft" OS grows by 30%. So 100 becomes 85, 120 or 130. A null device leaves values
 * unchanged.
 */
using BraraTor.Platform;
using XLabs.Ioc;

namespace BraraTor.UI.Utils
{
    public class SizeManager
    {
        static IDeviceInfo device = Resolver.Resolve<IDeviceInfo>();
        public static double PixelsByDevice(double pixels)
        {
            return CalculateSize(pixels);
        }

        static double CalculateSize(double i)
        {
            if (device != null)
            {
                if (device.Model.ToLower().Contains("iphone"))
                {
                    return i - 0.15 * i;
                }
                else if (device.Model.ToLower().Contains("ipad"))
                {
                    return i + 0.2 * i;
                }
                else if (device.OperatingSystem.ToLower().Contains("microsoft"))
                {  
                    return i + 0.3 *i ;
                }
            }
            return i;
        }
    }
}
