/*
 * Lets shared code ask the platform to open the store's review window.
 */
namespace ElvoRio
{
	public interface IWelsaRoAppStoreReview
	{
		void OpenAppStoreReviewWindowMAINTHREADONLY();
	}
}
