/*
 * A Switch wired into the form-control contract, with IsToggled as its value. Validate fails only
 * when the switch is required and off. GetValue boxes IsToggled, and SetValue turns null into off
 * and sends anything else through Convert.ToBoolean.
 */
using System;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// On/off input of a form; a required switch must be on.
    /// </summary>
    public class MiracleSwitch : Switch, IMiracleBindableObject, IMiracleEditableControl
    {
        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "IsToggled");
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
            return !IsRequired || IsToggled;
        }

        public object GetValue()
        {
            return IsToggled;
        }

        public void SetValue(object value)
        {
            // Example: "true" or 1 turns the switch on, and "false" or 0 turns it off; a string
            // such as "yes" throws FormatException.
            IsToggled = value != null && Convert.ToBoolean(value);
        }
    }
}
