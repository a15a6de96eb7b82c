namespace GalriRix
{
	/// <summary>
	/// Registered by the app; GalriRixHelpers loads the app's images from the assembly of the
	/// registered class.
	/// </summary>
	public interface IGalriRixDialogService
	{
	}
}
