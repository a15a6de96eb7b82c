/*
 * Holds one app-wide IsLoading flag, created lazily on first access to Instance, that raises
 * change notifications when set.
 */
using System;

namespace GalriRix
{
    public class GalriRixLoading : GalriRixPropertyChanged
	{

		private bool _isLoading = false;
		public bool IsLoading
		{
			get { return _isLoading; }
			set { SetProperty(ref _isLoading, value); }
		}


		private static Lazy<GalriRixLoading> _instance = new Lazy<GalriRixLoading>();
		public static GalriRixLoading Instance { get { return _instance.Value; } }
	}
}
