
/*
 * Holds a colour as hue, saturation and luminosity, each clamped to 0..1 by its setter, so later
 * scaling cannot leave that range. It is built either from a System.Drawing.Color, whose hue in
 * degrees is divided by 360, or from three values. ToColour converts back to RGB with an alpha
 * chosen by the caller.
 */
namespace ElvoRio
{
	public class BFColourHSL
	{
		// 0 .. 1
		private decimal h;
		public decimal Hue
		{
			get
			{
				return h;
			}
			set
			{
				h = value;

				if (h < 0.0m) { h = 0.0m; }
				if (h > 1.0m) { h = 1.0m; }
			}
		}

		// 0 .. 1
		private decimal s;
		public decimal Saturation
		{
			get
			{
				return s;
			}
			set
			{
				s = value;

				if (s < 0.0m) { s = 0.0m; }
				if (s > 1.0m) { s = 1.0m; }
			}
		}

		// 0 .. 1
		private decimal l;
		public decimal Luminosity
		{
			get
			{
				return l;
			}
			set
			{
				l = value;

				if (l < 0.0m) { l = 0.0m; }
				if (l > 1.0m) { l = 1.0m; }
			}
		}

		//
		public BFColourHSL(System.Drawing.Color color)
		{
			// System.Drawing.Color H is 0 to 360 degrees (0.0 .. 1.0)
			Hue = (decimal)color.GetHue() / 360.0m;

			Saturation = (decimal)color.GetSaturation();
			Luminosity = (decimal)color.GetBrightness();
		}

		public BFColourHSL(decimal h, decimal s, decimal l)
		{
			Hue = h;
			Saturation = s;
			Luminosity = l;
		}

		//
		public override string ToString()
		{
			return Hue.ToStringInvariant() + ", " + Saturation.ToStringInvariant() + ", " + Luminosity.ToStringInvariant();
		}
		public System.Drawing.Color ToColour(byte alpha)
		{
			// Zero luminosity is black whatever the hue and saturation. Zero saturation gives a
			// grey in which every channel is 255 times luminosity, truncated.
			if (Luminosity == 0)
			{
				return System.Drawing.Color.FromArgb(alpha, 0, 0, 0);
			}

			// Saturation == 0
			if (Saturation == 0)
			{
				return System.Drawing.Color.FromArgb(alpha, (int)(255.0m * Luminosity), (int)(255.0m * Luminosity), (int)(255.0m * Luminosity));
			}

			// temp2 and temp1 are the upper and lower channel levels. Each channel then takes the
			// hue shifted by a third, wrapped into 0..1, and is interpolated in sixths. For hue 0,
			// saturation 1 and luminosity 0.5: temp2 is 1 and temp1 is 0. Red at 1/3 gives 255,
			// while green at 0 and blue at 2/3 give 0.
			decimal temp2 = Luminosity <= 0.5m ? Luminosity * (1.0m + Saturation) : Luminosity + Saturation - Luminosity * Saturation;
			decimal temp1 = 2.0m * Luminosity - temp2;

			decimal[] temp3Array = new decimal[3] { Hue + 0.3333333333333333333333333333m, Hue, Hue - 0.3333333333333333333333333333m };
			decimal[] clrArray = new decimal[3];
			for (int i = 0; i < 3; ++i)
			{
				// Normalize
				if (temp3Array[i] < 0.0m)
				{
					temp3Array[i] += 1.0m;
				}
				if (temp3Array[i] > 1.0m)
				{
					temp3Array[i] -= 1.0m;
				}
				if (6.0m * temp3Array[i] < 1.0m)
				{
					clrArray[i] = temp1 + (temp2 - temp1) * temp3Array[i] * 6.0m;
				}
				else if (2.0m * temp3Array[i] < 1.0m)
				{
					clrArray[i] = temp2;
				}
				else if (3.0m * temp3Array[i] < 2.0m)
				{
					clrArray[i] = temp1 + (temp2 - temp1) * (0.6666666666666666666666666667m - temp3Array[i]) * 6.0m;
				}
				else
				{
					clrArray[i] = temp1;
				}
			}
			//
			return System.Drawing.Color.FromArgb(alpha, (int)(255.0m * clrArray[0]), (int)(255.0m * clrArray[1]), (int)(255.0m * clrArray[2]));
		}
	}
}
