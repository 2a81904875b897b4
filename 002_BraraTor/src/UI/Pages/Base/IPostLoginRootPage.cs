/*
 * Read-only flag telling whether a post-login root page has already been shown.
 */
namespace BraraTor.UI.Pages.Base
{
	public interface IPostLoginRootPage
	{
		bool WasShown { get; }
	}
}
