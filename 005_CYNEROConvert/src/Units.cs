/*
 * Describes concentration units as byte flags and turns a unit into display text. The low three
 * bits give the fundamental kind (w/w, w/v, v/v, with Molar and Molal as combinations of them),
 * the next bits give a scale such as percent or ppm, and larger composite values name special
 * units such as g/L or ounce per cubic inch. UnitName yields an abbreviation and descriptions, the
 * Units(Unit) constructor spreads these over ABBR, FullName and Detail, and Label and LongName
 * join them back together for display.
 */
using System;
using System.Linq;
using System.Text;

namespace CYNERO.Convert
{
	public class Units
	{
		/// <summary>
		/// ppb (24) is the sum of percent and ppm, so the scales can be told apart only by
		/// comparing the masked value exactly, never by testing single bits.
		/// </summary>
		[Flags]
		public enum Unit : byte
		{
			Molar = 3,
			Molal = 5,

			WW = 1,
			WV = 2,
			VV = 4,

			percent = 8,
			ppm = 16,
			ppb = 24,
			ppt = 32,

			special = 40,

			oz_cuin = 50,
			oz_UKfloz = 58,
			oz_USfloz = 66,

			lb_cuft = 74,
			lb_UKgal = 82,
			lb_USgal = 90,

			/// <summary>
			/// MeqL is gL with the WW bit added, so masking with Fundamental maps MeqL to Molar (3)
			/// and gL to WV (2).
			/// </summary>
			MeqL = 42 | WW,
			gL = 42,

			gdL = WV | percent,

			Fundamental = WW | WV | VV,
			Derivative = percent | ppm | ppt
		}

		/// <summary>
		/// Equals the number of bits in Fundamental.
		/// </summary>
		public const byte SHIFTER = 3;

		public static string[] UnitName(Units.Unit unit)
		{
			// Named units are matched exactly first; Molar and Molal return three entries
			// (abbreviation, full name, detail), and every other result has two.
			if (unit == Unit.MeqL)
				return new string[] { "mEq/L", "milliequivalent of solute per liter of solution" };
			else if (unit == Unit.gL)
				return new string[] { "g/L", "grams of solute per liter of solution" };
			else if (unit == Unit.Molar)
				return new string[] { "M", "Molar", "Mol/L, mole of solute per liter of solution"};
			else if (unit == Unit.Molal)
				return new string[] { "m", "Molal", "Mol/kg, mole of solute per kilogram of solvent" };
			else if (unit == Unit.oz_cuin)
				return new string[] { "oz/in³", "ounce/cu.in., ounce of solute per cubic inch of solution" };
			else if (unit == Unit.oz_UKfloz)
				return new string[] { "oz/fl.oz.(UK)", "ounce/fluid ounce (UK)., ounce of solute per imperial fluid ounce of solution" };
			else if (unit == Unit.oz_USfloz)
				return new string[] { "oz/fl.oz.(US)", "ounce/fluid ounce (US)., ounce of solute per United State fluid ounce of solution" };
			else if (unit == Unit.lb_cuft)
				return new string[] { "lb/ft³", "pound/cu.ft., pound of solute per cubic foot of solution" };
			else if (unit == Unit.lb_UKgal)
				return new string[] { "lb/gal (UK)", "pound/gallon (UK), pound of solute per imperial gallon of solution" };
			else if (unit == Unit.lb_USgal)
				return new string[] { "lb/gal (US)", "pound/gallon (US), pound of solute per United State liquid gallon of solution" };

			// Builds the name in two parts: a scale prefix, then the fundamental kind.
			StringBuilder detail = new StringBuilder(), abbreviation = new StringBuilder();
			// Clearing the fundamental bits leaves the scale, which is compared exactly:
			// percent|WV gives "%" and then "g/cm³", so gdL reads "%g/cm³". A bare WW, WV or VV
			// gets no prefix.
			if ((unit & ~Unit.Fundamental) == Unit.percent)
			{
				detail.Append("percent of ");
				abbreviation.Append("%");
			}
			else if ((unit & ~Unit.Fundamental) == Unit.ppm)
			{
				detail.Append("part per million of ");
				abbreviation.Append("ppm of ");
			}
			else if ((unit & ~Unit.Fundamental) == Unit.ppb)
			{
				detail.Append("part per billion of ");
				abbreviation.Append("ppb of ");
			}
			else if ((unit & ~Unit.Fundamental) == Unit.ppt)
			{
				detail.Append("part per trillion of ");
				abbreviation.Append("ppt of ");
			}

			// The kind bits are tested one at a time with WW first, so at most one kind text is
			// appended.
			if ((unit & Unit.WW) != 0)
			{
				detail.Append("weight by weight (grams of solute per grams of solution)");
				abbreviation.Append("W/W");
			}
			else if ((unit & Unit.WV) != 0)
			{
				detail.Append("weight by volume (grams of solute per cubic centimeter (milliliter) of solution)");
				abbreviation.Append("g/cm³");
			}
			else if ((unit & Unit.VV) != 0)
			{
				detail.Append("volume by volume (cubic centimeter (milliliter) of solute per cubic centimeter of solution)");
				abbreviation.Append("V/V");
			}

			return new string[] { abbreviation.ToString(), detail.ToString() };
		}

		public string ABBR { get; set; }
		public string FullName { get; set; }
		public string Detail { get; set; }

		/// <summary>
		/// Molar gives "M (Molar)"; a unit with an empty FullName shows just its abbreviation.
		/// </summary>
		public string Label { get { return ABBR + (FullName.Length > 0 ? " (" + FullName + ")" : ""); } }
		public string LongName { get { return Label + (Detail.Length > 0 ? ": " + Detail : ""); } }
		public Unit ID { get; set; }
		public Units(Unit id, string abbr, string fullName, string detail)
		{
			ID = id;
			ABBR = abbr;
			FullName = fullName;
			Detail = detail;
			
		}
		/// <summary>
		/// Builds the standard names first, then appends adjName to Detail after a space when
		/// adjName is not empty.
		/// </summary>
		public Units(Unit id, string adjName) : this(id)
		{
			if (adjName.Length > 0)
				Detail += " " + adjName;
		}
		public Units(Unit id)
		{
			ID = id;
			var name = UnitName(id);
			ABBR = name[0];
			// A three-entry name fills FullName; a two-entry name leaves FullName empty and takes
			// its description as Detail.
			if (name.Length > 2)
			{
				FullName = name[1];
				Detail = name[2];
			}
			else
			{
				FullName = "";
				Detail = name[1];
			}

		}

		/// <summary>
		/// Compares ID exactly, so a percent w/w unit does not pass Is(Unit.WW).
		/// </summary>
		public bool Is(Unit Unit)
		{
			return ID == Unit;
		}

		public override string ToString()
		{
			return ABBR;
		}
	}
}
