/*
 * Shows an icon and a label inside a tappable wrapper, each driven by a bindable property. Setting
 * TapCommand replaces the tap recognizer on stkWrapper. IconName is passed to
 * GalriRixHelpers.SetImageAppTheme for imgIcon, and Text is copied to lblText. The callbacks act
 * on children that InitializeComponent creates, so they rely on it having run.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

using ElvoRio;

namespace GalriRix
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class BFIconButton : ContentView
	{
		public BFIconButton()
		{
			InitializeComponent();
		}

		#region TapCommand
		public Command TapCommand
		{
			get { return (Command)GetValue(TapCommandProperty); }
			set { SetValue(TapCommandProperty, value); }
		}

		public static BindableProperty TapCommandProperty = BindableProperty.Create("TapCommand", typeof(Command), typeof(BFIconButton), null, BindingMode.TwoWay, null, OnTapCommandChanged);

		public static void OnTapCommandChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// A callback for an object of another type does nothing because the cast yields null.
			var ctrl = bindable as BFIconButton;
			if (ctrl != null)
			{
				var cmd = newValue as Command;
				// Clearing first stops repeated assignments from stacking recognizers, which
				// would run several commands on one tap, and lets a null value stop taps.
				ctrl.stkWrapper.GestureRecognizers.Clear();
				if (cmd != null)
				{
					// The recognizer holds this exact command; a later assignment removes it
					// through the Clear above.
					ctrl.stkWrapper.GestureRecognizers.Add(new TapGestureRecognizer { Command = cmd });
				}
			}
		}
		#endregion
		#region IconName
		public string IconName
		{
			get { return (string)GetValue(IconNameProperty); }
			set { SetValue(IconNameProperty, value); }
		}

		/// <summary>
		/// The default is an empty string and callbacks fire only on change, so an unset IconName
		/// never reaches SetImageAppTheme and imgIcon keeps its XAML source.
		/// </summary>
		public static BindableProperty IconNameProperty = BindableProperty.Create("IconName", typeof(string), typeof(BFIconButton), "", BindingMode.TwoWay, null, OnIconNameChanged);

		public static void OnIconNameChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var ctrl = bindable as BFIconButton;
			if (ctrl != null)
			{
				GalriRixHelpers.SetImageAppTheme(ctrl.imgIcon, Image.SourceProperty, BFConvert.ToString(newValue));
			}
		}
		#endregion
		#region Text
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// As with IconName, the empty default leaves lblText with its XAML text until Text takes
		/// another value.
		/// </summary>
		public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(BFIconButton), "", BindingMode.TwoWay, null, OnTextChanged);

		public static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var ctrl = bindable as BFIconButton;
			if (ctrl != null)
			{
				ctrl.lblText.Text = BFConvert.ToString(newValue);
			}
		}
		#endregion
	}
}
