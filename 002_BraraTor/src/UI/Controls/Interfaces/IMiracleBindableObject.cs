using BraraTor.Data.DO;
using Xamarin.Forms;

namespace BraraTor.Data
{
    /// <summary>
    /// A rendered control: its bindable properties by attribute name, the control definition it
    /// was rendered from and the visibility flags that submission reads.
    /// </summary>
    public interface IMiracleBindableObject
    {
        int? ID { get; set; }

        ControlDO Control { get; set; }

        bool IsVisible { get; set; }

        /// <summary>
        /// A hidden control is not shown but still posts its value.
        /// </summary>
        bool IsHidden { get; set; }

        bool IsPdfVisible { get; set; }

        /// <summary>
        /// Set once IsPdfVisible has been given a value; only then is it submitted.
        /// </summary>
        bool IsPdfVisiblePropertyChanged { get; set; }

        BindableProperty GetBindableProperty(string property);
    }
}
