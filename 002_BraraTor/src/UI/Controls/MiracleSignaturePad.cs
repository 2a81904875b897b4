using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.UI.Controls.Custom.SignaturePad;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Signature input. The platform pad draws the strokes and hands over its image and points
    /// through SetInternals; a saved signature is the value, as a file.
    /// </summary>
    public class MiracleSignaturePad : SignaturePadView, IMiracleBindableObject, IMiracleEditableControl, IMiracleNullableControl
    {
        /// <summary>
        /// The saved signature image.
        /// </summary>
        public class SignatureData : FileData
        {
            public SignatureData()
            {
            }

            public SignatureData(FileData file)
            {
                FileName = file.FileName;
                UniqueFileName = file.UniqueFileName;
                FileType = file.FileType;
                FilePath = file.FilePath;
                FileSize = file.FileSize;
            }
        }

        public static readonly BindableProperty SignatureProperty =
            BindableProperty.Create("Signature", typeof(SignatureData), typeof(MiracleSignaturePad), null, BindingMode.TwoWay);

        private Func<ImageFormatType, Stream> getImageStream;
        private Func<IEnumerable<DrawPoint>> getPoints;
        private Func<bool> isBlank;

        public SignatureData Signature
        {
            get { return (SignatureData)GetValue(SignatureProperty); }
            set { SetValue(SignatureProperty, value); }
        }

        /// <summary>
        /// Points of the saved signature, so the pad can show it again.
        /// </summary>
        public List<DrawPoint> DrawPoints { get; private set; } = new List<DrawPoint>();

        public string SuggestedFileName { get; private set; }

        public bool IsBlank
        {
            get { return isBlank != null ? isBlank() : DrawPoints.Count == 0; }
        }

        /// <summary>
        /// Called by the platform pad with its image, point and blank-check functions; the pad
        /// loads points itself.
        /// </summary>
        public void SetInternals(Func<ImageFormatType, Stream> getImageStream, Func<IEnumerable<DrawPoint>> getPoints,
            Action<IEnumerable<DrawPoint>> loadPoints, Func<bool> isBlank)
        {
            this.getImageStream = getImageStream;
            this.getPoints = getPoints;
            this.isBlank = isBlank;
        }

        public Stream GetImage(ImageFormatType format)
        {
            return getImageStream != null ? getImageStream(format) : null;
        }

        /// <summary>
        /// Picks the name the next saved signature image gets, unique per control.
        /// </summary>
        public void GenerateImageFileName(int? controlID)
        {
            SuggestedFileName = "signature_" + controlID + "_" + Guid.NewGuid().ToString("N") + ".png";
        }

        /// <summary>
        /// Makes the image saved at filePath the signature, keeping the drawn points.
        /// </summary>
        public void SetNewSignature(string fileName, string filePath)
        {
            DrawPoints = getPoints != null ? getPoints().ToList() : new List<DrawPoint>();
            Signature = new SignatureData
            {
                FileName = Path.GetFileNameWithoutExtension(fileName),
                UniqueFileName = fileName,
                FileType = Path.GetExtension(fileName),
                FilePath = filePath
            };
        }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Signature");
        }

        public bool IsRequired { get; set; }

        public string Title { get; set; }

        public bool IsValidationFailed { get; set; }

        public string ValidationErrorMessage { get; set; }

        public string ValidationErrorIndicator { get; set; }

        public Color ValidationErrorIndicatorColor { get; set; }

        public string ValidationRegEx { get; set; }

        public bool Validate()
        {
            return !IsRequired || Signature != null;
        }

        public object GetValue()
        {
            return Signature;
        }

        public void SetValue(object value)
        {
            var file = value as FileData;
            Signature = file == null ? null : file as SignatureData ?? new SignatureData(file);
        }
    }
}
