/*
 * Static download entry point whose body is empty, so awaiting it completes without downloading
 * anything.
 */
using System.Threading.Tasks;

namespace BraraTor.BL
{
    public class ImageInfoDownloader
    {
        public static async Task DownloadFileAsync(string URI, bool requiresThumb, string baseDirPath)
        {
        }

    }
}
