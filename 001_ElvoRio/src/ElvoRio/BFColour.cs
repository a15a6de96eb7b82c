/*
 * Static colour helpers on System.Drawing.Color: fixed opaque presets, alpha compositing of a
 * sequence of colours, HSL adjustments through BFColourHSL, and per-channel mixing toward a
 * target. It also provides inversion, two brightness measures, HSV conversion and random colours.
 * The HSL helpers keep the source alpha, and ModifyColour keeps it unless modifyAlpha is set.
 */
using System;
using System.Linq;

namespace ElvoRio
{
	public static class BFColour
	{
		// PRESETS
		public static System.Drawing.Color ColourGreyBG
			{ get { return System.Drawing.Color.FromArgb(255, 249, 249, 249); } }
		public static System.Drawing.Color ColourBlueBG
			{ get { return System.Drawing.Color.FromArgb(255, 221, 238, 255); } }
		public static System.Drawing.Color ColourYellowBG
			{ get { return System.Drawing.Color.FromArgb(255, 255, 255, 238); } }
		public static System.Drawing.Color ColourGreenBG
			{ get { return System.Drawing.Color.FromArgb(255, 238, 255, 238); } }
		public static System.Drawing.Color ColourRedBG
			{ get { return System.Drawing.Color.FromArgb(255, 255, 238, 238); } }

		public static System.Drawing.Color ColourBFBlue
			{ get { return System.Drawing.Color.FromArgb(255, 4, 96, 186); } }
		public static System.Drawing.Color ColourBFGreen
			{ get { return System.Drawing.Color.FromArgb(255, 6, 178, 71); } }
		public static System.Drawing.Color ColourBFYellow
			{ get { return System.Drawing.Color.FromArgb(255, 247, 195, 31); } }
		public static System.Drawing.Color ColourBFRed
			{ get { return System.Drawing.Color.FromArgb(255, 219, 58, 52); } }

		public static System.Drawing.Color ColourBFGreyBorder
			{ get { return System.Drawing.Color.FromArgb(255, 221, 221, 221); } }

		//
		public static System.Drawing.Color BlendColours(System.Drawing.Color[] colors)
		{
			// An empty array yields a half-transparent mid grey; a single colour is returned
			// unchanged, with no rounding.
			if (colors.Length == 0)
			{
				return System.Drawing.Color.FromArgb(128, 128, 128, 128);
			}

			if (colors.Length == 1)
			{
				return colors[0];
			}

			// Channels are worked as decimal fractions from 0 to 1, starting from the first
			// colour, which ends up at the bottom of the stack.
			decimal alpha = colors[0].A / 255.0m;
			decimal red = colors[0].R / 255.0m;
			decimal green = colors[0].G / 255.0m;
			decimal blue = colors[0].B / 255.0m;

			for (int i = 1; i < colors.Length; i++)
			{
				decimal alpha1 = colors[i].A / 255.0m;
				// Each later colour is laid over the result so far. Combined alpha is
				// 1-(1-a1)(1-a), and each channel mixes the new colour weighted a1/alpha2 with the
				// old weighted a(1-a1)/alpha2. For example, red 1 at alpha 0.5 with red 0 at alpha
				// 0.5 laid over it gives alpha 0.75 and red 0.25/0.75 = 0.333, which is 85 after
				// scaling.
				decimal alpha2 = 1 - (1 - alpha1) * (1 - alpha);

				// This divides by alpha2, so while every colour so far is fully transparent the
				// result stays transparent and the division is skipped.
				if (alpha2 == 0) continue;
				red = ((colors[i].R / 255.0m) * alpha1 / alpha2) + (red * alpha * (1 - alpha1) / alpha2);
				green = ((colors[i].G / 255.0m) * alpha1 / alpha2) + (green * alpha * (1 - alpha1) / alpha2);
				blue = ((colors[i].B / 255.0m) * alpha1 / alpha2) + (blue * alpha * (1 - alpha1) / alpha2);

				alpha = alpha2;
			}

			// Clip
			if (alpha < 0.0m) { alpha = 0.0m; }
			if (alpha > 1.0m) { alpha = 1.0m; }
			if (red < 0.0m) { red = 0.0m; }
			if (red > 1.0m) { red = 1.0m; }
			if (green < 0.0m) { green = 0.0m; }
			if (green > 1.0m) { green = 1.0m; }
			if (blue < 0.0m) { blue = 0.0m; }
			if (blue > 1.0m) { blue = 1.0m; }

			return System.Drawing.Color.FromArgb((int)Math.Round(alpha * 255.0m, 0), (int)Math.Round(red * 255.0m, 0), (int)Math.Round(green * 255.0m, 0), (int)Math.Round(blue * 255.0m, 0));
		}
		public static System.Drawing.Color ModifyColourHue(System.Drawing.Color colour, decimal value)
		{
			// A factor of 1 returns the colour untouched and skips the HSL round trip, whose
			// integer truncation in ToColour may change channel values.
			if (value == 1.0m)
			{
				return colour;
			}

			// The hue is scaled, not rotated, and BFColourHSL clamps it to 0..1. So hue 0.8 times
			// 1.5 gives 1.0 instead of wrapping round.
			var colourHSL = new BFColourHSL(colour);

			//
			colourHSL.Hue *= value;

			//
			return colourHSL.ToColour(colour.A);
		}
		public static System.Drawing.Color ModifyColourSaturation(System.Drawing.Color colour, decimal value)
		{
			if (value == 1.0m)
			{
				return colour;
			}

			var colourHSL = new BFColourHSL(colour);

			//
			colourHSL.Saturation *= value;

			//
			return colourHSL.ToColour(colour.A);
		}
		public static System.Drawing.Color ModifyColourLuminosity(System.Drawing.Color colour, decimal value)
		{
			if (value == 1.0m)
			{
				return colour;
			}

			var colourHSL = new BFColourHSL(colour);

			//
			colourHSL.Luminosity *= value;

			//
			return colourHSL.ToColour(colour.A);
		}
		public static System.Drawing.Color ModifyColour(System.Drawing.Color colour, System.Drawing.Color target, decimal percent, bool modifyAlpha)
		{
			if (modifyAlpha == true)
			{
				return System.Drawing.Color.FromArgb(Lerp(colour.A, target.A, percent), Lerp(colour.R, target.R, percent), Lerp(colour.G, target.G, percent), Lerp(colour.B, target.B, percent));
			}
			else
			{
				return System.Drawing.Color.FromArgb(colour.A, Lerp(colour.R, target.R, percent), Lerp(colour.G, target.G, percent), Lerp(colour.B, target.B, percent));
			}
		}
		static byte Lerp(decimal start, decimal target, decimal percent)
		{
			// The tweened value is clamped to 0..255 and rounded, so a result beyond the channel
			// range still gives a valid byte.
			decimal valueNew = BFTween.Tween(start, target, percent);

			//
			if (valueNew < 0)
			{
				valueNew = 0;
			}

			if (valueNew > 255)
			{
				valueNew = 255;
			}

			//
			return (byte)Math.Round(valueNew, 0);
		}
		public static System.Drawing.Color InvertColour(System.Drawing.Color colour)
		{
			// XOR with 0xffffff flips the red, green and blue bits and leaves alpha alone: (255,
			// 10, 20, 30) becomes (255, 245, 235, 225).
			return System.Drawing.Color.FromArgb(0xffffff ^ colour.ToArgb());
		}
		public static decimal GetColourBrightnessObjective(System.Drawing.Color colour)
		{
			// These are the ITU-R BT.709 luminance weights; they sum to 1, so black gives 0 and
			// white gives 1.
			return ((0.2126m * colour.R) + (0.7152m * colour.G) + (0.0722m * colour.B)) / 255.0m;
		}
		public static decimal GetColourBrightnessPerceived(System.Drawing.Color colour)
		{
			return ((0.299m * colour.R) + (0.587m * colour.G) + (0.114m * colour.B)) / 255.0m;
		}
		/// <summary>
		/// The hue is in degrees, while saturation and value are fractions from 0 to 1. The hue is
		/// split into six 60-degree sectors, and the sector number picks which of value, p, q and t
		/// feeds each channel.
		/// </summary>
		public static System.Drawing.Color FromHSV(float hue, float saturation, float value)
		{
			//
			hue /= 360;

			// With saturation: 0, each component (rgb) will be equal to value.
			if (Math.Abs(saturation) <= float.Epsilon)
			{
				return System.Drawing.Color.FromArgb(Math.Min((int)(value * 255), 255), Math.Min((int)(value * 255), 255), Math.Min((int)(value * 255), 255));
			}

			// Range of Hue is now 0 to 6.
			float hueNew = hue * 6;

			// A hue of exactly 360 degrees wraps to sector 0, the same as 0 degrees.
			if (hueNew >= 6)
			{
				hueNew = 0;
			}

			//
			int hueFloor = (int)(hueNew);

			//
			float p = value * (1 - saturation);
			// Within a sector, q falls and t rises with the fractional part hueNew - hueFloor. For
			// hue 90, saturation 1 and value 1: hueNew is 1.5, the sector is 1, q is 0.5 and p is
			// 0. That gives red 127, green 255 and blue 0 after truncation.
			float q = value * (1 - saturation * (hueNew - hueFloor));
			float t = value * (1 - saturation * (1 - (hueNew - hueFloor)));

			//
			float red = 0;
			float green = 0;
			float blue = 0;

			switch (hueFloor)
			{
				case 0:
					red = value;
					green = t;
					blue = p;
					break;
				case 1:
					red = q;
					green = value;
					blue = p;
					break;
				case 2:
					red = p;
					green = value;
					blue = t;
					break;
				case 3:
					red = p;
					green = q;
					blue = value;
					break;
				case 4:
					red = t;
					green = p;
					blue = value;
					break;
				default:
					red = value;
					green = p;
					blue = q;
					break;
			}

			//
			return System.Drawing.Color.FromArgb(Math.Min((int)(red * 255), 255), Math.Min((int)(green * 255), 255), Math.Min((int)(blue * 255), 255));
		}
		public static System.Drawing.Color GetRandomColour()
		{
			var rand = BFFunctions.GetRandomGenerator();

			// Next(256) returns 0..255, so each channel covers its full range; alpha is always
			// 255.
			return System.Drawing.Color.FromArgb(255, rand.Next(256), rand.Next(256), rand.Next(256));
		}
	}
}
