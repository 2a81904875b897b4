using System;
using System.IO;
using Android.Content;
using Android.Webkit;
using Java.IO;
using BraraTor.Data;
using BraraTor.Droid.Data;
using BraraTor.Logging;
using Xamarin.Forms;
using File = Java.IO.File;
using Uri = Android.Net.Uri;


namespace BraraTor.Droid.Platform {
    public class DocumentViewer_Android : IDocumentViewer {

        Logger log = Logger.GetInstance("DocumentViewer_Android");

        public void OpenFile(string fileName) {
            try {
                File file = new File(fileName);

                File f = file;
                Uri u = Uri.FromFile(f);

                string extension = MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(f.Name));

                Intent fileIntent = new Intent(Intent.ActionView);

                // Contains searches the whole path, directories included, and the order of
                // branches decides ties. For example, a.docx matches .doc and takes the Word
                // branch, and /files/x.pdf/notes.txt reaches the PDF branch before the text
                // branch.
                if (file.ToString().Contains(".doc") || file.ToString().Contains(".docx")) {
                    // Word document
                    fileIntent.SetDataAndType(u, "application/msword");
                } else if (file.ToString().Contains(".pdf")) {
                    // PDF file
                    fileIntent.SetDataAndType(u, "application/pdf");
                } else if (file.ToString().Contains(".ppt") || file.ToString().Contains(".pptx")) {
                    // Powerpoint file
                    fileIntent.SetDataAndType(u, "application/vnd.ms-powerpoint");
                } else if (file.ToString().Contains(".xls") || file.ToString().Contains(".xlsx")) {
                    // Excel file
                    fileIntent.SetDataAndType(u, "application/vnd.ms-excel");
                } else if (file.ToString().Contains(".zip") || file.ToString().Contains(".rar")) {
                    // Archive file
                    fileIntent.SetDataAndType(u, "application/zip");
                } else if (file.ToString().Contains(".rtf")) {
                    // RTF file
                    fileIntent.SetDataAndType(u, "application/rtf");
                } else if (file.ToString().Contains(".wav") || file.ToString().Contains(".mp3")) {
                    // WAV audio file
                    fileIntent.SetDataAndType(u, "audio/x-wav");
                } else if (file.ToString().Contains(".gif")) {
                    // GIF file
                    fileIntent.SetDataAndType(u, "image/gif");
                } else if (file.ToString().Contains(".jpg") || file.ToString().Contains(".jpeg") || file.ToString().Contains(".png")) {
                    // JPG file
                    fileIntent.SetDataAndType(u, "image/jpeg");
                } else if (file.ToString().Contains(".txt")) {
                    // Text file
                    fileIntent.SetDataAndType(u, "text/plain");
                } else if (file.ToString().Contains(".3gp") || file.ToString().Contains(".mpg") || file.ToString().Contains(".mpeg") || file.ToString().Contains(".mpe") || file.ToString().Contains(".mp4") || file.ToString().Contains(".avi")) {
                    // Video files
                    fileIntent.SetDataAndType(u, "video/*");
                } else {
                    fileIntent.SetDataAndType(u, "*/*");
                }

                fileIntent.AddFlags(ActivityFlags.ClearTop);
                // Started from the static Forms.Context, so this depends on Xamarin.Forms having
                // been initialized with an activity.
                Forms.Context.StartActivity(fileIntent);
            } catch (Exception) {
            }
        }

    }


}
