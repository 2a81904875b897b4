/*
 * Single-method contract for opening a file by its name.
 */
namespace BraraTor.Data
{
	public interface IDocumentViewer
	{
		void OpenFile(string fileName);
	}
}
