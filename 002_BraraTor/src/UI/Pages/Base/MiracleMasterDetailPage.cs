using System;
using BraraTor.UI.Theme;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Pages.Base
{
	/// <summary>
	/// Represents a simple Master/Details page
	/// </summary>
	public class MiracleMasterDetailPage : MasterDetailPage, IDisposable
	{
		/// <summary>
		/// Current App Theme
		/// </summary>
		public AppTheme T
		{
			get
			{
				return AppTheme.Current;
			}
		}

		/// <summary>
		/// Disposes the master and detail pages
		/// </summary>
		public void Dispose()
		{
			// Master is disposed before Detail, and this page itself keeps no state that needs
			// releasing.
			this.DisposePage(Master);
			this.DisposePage(Detail);
		}
	}
}
