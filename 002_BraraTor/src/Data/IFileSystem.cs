using System.IO;
using System.Threading.Tasks;

namespace BraraTor.Data
{
	/// <summary>
	/// Files of the app: private ones under its own folder, public ones (isPublic) in shared storage.
	/// </summary>
	public interface IFileSystem
	{
		Task<bool> Save(string filename, Stream stream, bool isPublic = false);
		Stream Load(string filename, bool isPublic = false);
		string GetFilePath(string fileName, bool isPublic = false, bool absolute = false);
		bool FileExists(string filename, bool isPublic);
		bool DeleteFile(string filename, bool isPublic = false);
		long GetFileSize(string fileName, bool isPublic = false);
		Stream OpenRead(string filename, bool isPublic = false);
		Stream OpenWrite(string filename, bool isPublic = false);
	}
}
