using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

using ElvoRio;

namespace GalriRix
{
	/// <summary>
	/// A base class for BFX view model data.
	/// Assigning values to the public properties raises the appropriate change notifications automatically.
	/// </summary>
	[Obfuscation(Exclude=true,Feature="renaming",ApplyToMembers=true)]
	[Obfuscation(Exclude=false,Feature="trigger",ApplyToMembers=true)]
	public abstract class GalriRixViewModelBase: GalriRixPropertyChanged
	{
		public static Command CreateAsyncCommand(Func<object, Task> action)
		{
			// The command's handler is async void, so it returns before the task ends and
			// CanExecute never changes while it runs.
			return new Command(async(obj)=>{await action(obj);});
		}

		public static Command CreateAsyncCommand(Func<Task> action)
		{
			return new Command(async()=>{await action();});
		}

		protected GalriRixViewModelBase()
		{
		}

		/// <summary>
		/// Generic is busy flag
		/// </summary>
		public bool IsBusy
		{
			get => _isBusy;
			set
			{
				SetProperty(ref _isBusy,value);
				// Also drives the shared loading indicator, so the last view model to set this
				// decides whether it shows.
				GalriRixLoading.Instance.IsLoading = value;
			}
		}
		private volatile bool _isBusy;

		/// <summary>
		/// Uniquely identifies the classes that inherit this base class
		/// If no unique identifier is set by default this will be Guid.Empty
		/// It should be reset in the constructor
		/// </summary>
		public Guid ID
		{
			get => _id;
			set => SetProperty(ref _id,value);
		}
		private Guid _id = Guid.Empty;

		/// <summary>
		/// Esentially a title string for the class inheriting this base class
		/// This and ID serve no real functional purpose but they are here
		/// as an easy place to store any relevant information if needed
		/// </summary>
		public string Name
		{
			get => _name;
			// Null is stored as an empty string, so Name never returns null.
			set => SetProperty(ref _name, value??"");
		}
		private string _name = "";
	}
}
