/*
 * Copies an existing image file into a public Pictures subfolder named after the app and registers
 * it with the media scanner so gallery apps list it. SaveImage runs the copy on a thread-pool task
 * and reports through a TaskCompletionSource: true after the copy and the scan request, false when
 * an exception is caught. The target folder is resolved once and kept in the static ImageDic,
 * which every instance shares.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Java.IO;
using Java.Nio.Channels;
using BraraTor.Config;
using BraraTor.Platform;
using System;
using System.Threading.Tasks;

namespace BraraTor.Droid.Platform
{
    class SaveGallery_Andriod : ISaveGallery
    {
        /// <summary>
        /// Null until the first save; CreateDirectoryForPictures then sets it and creates the
        /// folder.
        /// </summary>
        public static File ImageDic { set; get; }

        public Task<bool> SaveImage(string fileName)
        {
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            FileChannel source = null, destination = null;
            File sourceFile = null, destinationFile = null;
            Task.Run(() =>
            {
                try
                {
                    CreateDirectoryForPictures();

                    // The copy keeps the source file's name, so saving two files with the same
                    // name overwrites the first copy.
                    using (sourceFile = new File(fileName))
                    using (destinationFile = new File(ImageDic.AbsolutePath, sourceFile.Name))
                    using (source = new FileInputStream(sourceFile).Channel)
                    using (destination = new FileOutputStream(destinationFile).Channel)
                    {
                        long position = 0;
                        long size = source.Size();
                        // TransferFrom may move fewer bytes than asked, so the loop advances
                        // position by the count returned until all size bytes are written. For a
                        // 5000-byte file, a first call moving 4096 leaves 904 for the next.
                        do
                        {
                            position += destination.TransferFrom(source, position, size - position);
                        }
                        while (position < size);

                        //Tell the media scanner about the new file so that it is immediately available to the user.
                        MediaScannerConnection.ScanFile(global::Android.App.Application.Context, new String[] { destinationFile.AbsolutePath }, new String[] { "image/jpg" }, null);
                    }

                    taskCompletionSource.SetResult(true);
                }
                catch (Exception exception)
                {
                    taskCompletionSource.SetResult(false);
                    taskCompletionSource.SetException(exception);
                }
            });
            return taskCompletionSource.Task;
        }

        private void CreateDirectoryForPictures()
        {
            // The folder is checked and created only when ImageDic is first set; later calls
            // assume it still exists.
            if (ImageDic == null)
            {
                ImageDic = new Java.IO.File(
                          Android.OS.Environment.GetExternalStoragePublicDirectory(
                              Android.OS.Environment.DirectoryPictures), AppShellConfig.Settings.Name);
                if (!ImageDic.Exists())
                {
                    ImageDic.Mkdirs();
                }
            }
        }
    }
}
