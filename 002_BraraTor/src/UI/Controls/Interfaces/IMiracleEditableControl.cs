using Xamarin.Forms;

namespace BraraTor.Data
{
    /// <summary>
    /// An input control whose value is validated and submitted.
    /// </summary>
    public interface IMiracleEditableControl
    {
        bool IsRequired { get; set; }

        string Title { get; set; }

        bool IsValidationFailed { get; set; }

        string ValidationErrorMessage { get; set; }

        string ValidationErrorIndicator { get; set; }

        Color ValidationErrorIndicatorColor { get; set; }

        string ValidationRegEx { get; set; }

        /// <summary>
        /// False when a required control holds no value.
        /// </summary>
        bool Validate();

        object GetValue();

        void SetValue(object value);
    }
}
