namespace BraraTor.Platform
{
	/// <summary>
	/// Only the getters are exposed, so callers read device facts and never set them. Several
	/// members are platform-specific and may differ between simulator and hardware.
	/// </summary>
	public interface IDeviceInfo
	{
		int ScreenHeight { get; }
		int ScreenWidth { get; }

		/// <summary>
		/// Returns the version info for the entire app (all modules).
		/// </summary>
		string AppVersion { get; }
		/// <summary>
		/// If sharing this info with an external party, do not us a pattern that uniquely identifies a person or tracks them across apps. Use only to obtain a unique id for a device within a given app. If asking for deviceId, also have a user option (if there is not one already) to input such an id manually.
		/// </summary>
		string DeviceId { get; }
		string Manufacturer { get; }
		string Model { get; }
		string OperatingSystem { get; }
		string OS { get; }
		bool IsFrontCameraAvailable { get; }
		bool IsRearCameraAvailable { get; }
		bool IsSimulator { get; }
		bool IsPortrait { get; }

		/// <summary>
		/// To check if Xamarin.Forms.Init has been called yet
		/// </summary>
		bool FormsInitialized { get; }
	}

	/// <summary>
	/// Undefined is listed first so a field that was never assigned holds it, since an enum
	/// defaults to zero.
	/// </summary>
	public enum DeviceOrientations
	{
		Undefined,
		Landscape,
		Portrait
	}
}
