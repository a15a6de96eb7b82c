/*
 * Draws a sized, coloured circle by keeping the XAML-defined boxCircle and any other children
 * centred in a square layout. Diameter sets the layout's size, rounds boxCircle to half of it and
 * lays out each child again, while Color goes straight to boxCircle. ProcessChildElement sets each
 * child's bounds, both on diameter changes and for children added later.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")] //Fixes iOS issue where C# code is obfuscated, causing errors in XAML wiring
	public partial class BFColouredCircle : AbsoluteLayout
	{
		public BFColouredCircle()
		{
			InitializeComponent();
			// Change callbacks are not raised for a default value, so the default of 16 is applied
			// here by hand. Without it the layout would have no size request and boxCircle no
			// rounding.
			OnDiameterChanged(this, 0, Diameter);
			ProcessChildElement(this, boxCircle);
			// Children created by InitializeComponent are already handled by the loop in
			// OnDiameterChanged; this handler covers children added afterwards.
			this.ChildAdded += new EventHandler<ElementEventArgs>(BFColouredCircle_ChildAdded);
		}

		//http://forums.xamarin.com/discussion/17880/how-do-i-layout-a-subview-inside-an-absolutelayout

		void BFColouredCircle_ChildAdded(object sender, ElementEventArgs e)
		{
			if(e.Element == null)
			{
				return;
			}

			ProcessChildElement(this, e.Element);
		}

		static void ProcessChildElement(BFColouredCircle circle, Element element)
		{
			// Diameter sets both requests, so minSide normally equals it; e.g. Diameter 16 gives
			// bounds (0.5, 0.5, 16, 16), a 16-unit square centred because only position is
			// proportional.
			var minSide = Math.Min(circle.WidthRequest, circle.HeightRequest);
			AbsoluteLayout.SetLayoutFlags(element, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(element, new Rectangle(0.5, 0.5, minSide, minSide));
		}

		#region Color
		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		public static BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(BFColouredCircle), Color.Transparent, BindingMode.TwoWay, null, OnColorChanged);

		static void OnColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as BFColouredCircle;
			if (control != null)
			{
				control.boxCircle.Color = (Color)newValue;
			}
		}
		#endregion
		#region Diameter
		public int Diameter
		{
			get { return (int)GetValue(DiameterProperty); }
			set { SetValue(DiameterProperty, value); }
		}

		public static BindableProperty DiameterProperty = BindableProperty.Create("Diameter", typeof(int), typeof(BFColouredCircle), 16, BindingMode.TwoWay, null, OnDiameterChanged);

		static void OnDiameterChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as BFColouredCircle;
			if (control != null)
			{
				int diameter = (int)newValue;
				control.WidthRequest = diameter;
				control.HeightRequest = diameter;
				// Half the diameter turns the square into a circle; the float division keeps odd
				// sizes exact, e.g. 15 gives 7.5.
				control.boxCircle.CornerRadius = (double)((float)diameter / 2.0f);
				foreach (var view in control.Children)
				{
					ProcessChildElement(control, view);
				}
			}
		}
		#endregion
	}
}
