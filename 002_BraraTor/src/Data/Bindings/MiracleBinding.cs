/*
 * Holds the settings of one binding (path, mode, converter and its parameter, string format,
 * source, tag and a legacy flag) as plain properties. Every setter only stores its value, with no
 * validation and no change notification, so a caller can set any of them in any order.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraraTor.Data.Bindings
{
	public class MiracleBinding
	{
		private string path;
		private IValueConverter converter;
		private BindingMode mode;
		private object converterParameter;
		private string stringFormat;
		private object source;
		private object tag;
		
		public string Path
		{
			get { return path; }
			set
			{
				path = value;
			}
		}

		public IValueConverter Converter
		{
			get { return converter; }
			set
			{
				converter = value;
			}
		}

		public BindingMode Mode
		{
			get { return mode; }
			set
			{
				mode = value;
			}
		}

		public object ConverterParameter
		{
			get { return converterParameter; }
			set
			{
				converterParameter = value;
			}
		}

		public string StringFormat
		{
			get { return stringFormat; }
			set
			{
				
				stringFormat = value;
			}
		}

		public object Source
		{
			get { return source; }
			set
			{
				source = value;
			}
		}

		public object Tag
		{
			get { return tag; }
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Starts as true and neither constructor touches it, so only the LegacyMode setter changes
		/// it.
		/// </summary>
		private bool legacyMode = true;

		public bool LegacyMode
        {
            get { return legacyMode; }
            set
            {
                
                legacyMode = value;
            }
        }

		public MiracleBinding() {
		}

		/// <summary>
		/// Mode defaults to BindingMode.Default and every other argument defaults to null. Tag
		/// stays null and LegacyMode stays true, since this constructor does not set them.
		/// </summary>
		public MiracleBinding (string path, BindingMode mode=BindingMode.Default, IValueConverter converter= null, object converterParameter= null, string stringFormat= null, object source= null)
		{
			this.path = path;
			this.mode = mode;
			this.converter = converter;
			this.converterParameter = converterParameter;
			this.stringFormat = stringFormat;
			this.source = source;
		}

	}
}
