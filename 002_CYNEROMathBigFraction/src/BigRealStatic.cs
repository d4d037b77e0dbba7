/*
 * Holds shared BigReal constants and lookup tables. The special values NaN and the two infinities
 * are built as Const-type values, next to common unit fractions and small integers. Fraction maps
 * single fraction characters, and the minus sign, to these prebuilt values. Constant maps 'π' and
 * 'ℯ' to functions that return that constant from a given BigReal. ListFormat pairs each
 * display-format flag combination with a label.
 */
using System;
using System.Collections.Generic;

namespace CYNERO.Math.BigFraction
{
	public static class BigRealStatic
	{
		#region const values
		/// <summary>
		/// Static readonly fields initialize in textual order, so these values must stay above
		/// Fraction, which reads them; moved below it, the dictionary would store nulls.
		/// </summary>
		public static readonly BigReal NaN = new BigReal { Type = BigType.Const, A = BigRealConst.NAN },
			PositiveInfinity = new BigReal { Type = BigType.Const, A = BigRealConst.POSITIVE_INFINITY },
			NegativeInfinity = new BigReal { Type = BigType.Const, A = BigRealConst.NEGATIVE_INFINITY },

			OneHalf = new BigReal(1, 2), OneThird = new BigReal(1, 3), TwoThird = new BigReal(2, 3), OneForth = new BigReal(1, 4), ThreeForth = new BigReal(3, 4),
			OneFifth = new BigReal(1, 5), TwoFifth = new BigReal(2, 5), ThreeFifth = new BigReal(3, 5),
			FourFifth = new BigReal(4, 5), OneSixth = new BigReal(1, 6), FiveSixth = new BigReal(5, 6), OneSeventh = new BigReal(1, 7),
			OneEighth = new BigReal(1, 8), ThreeEighth = new BigReal(3, 8), FiveEighth = new BigReal(5, 8), SevenEighth = new BigReal(7, 8),
			OneNinth = new BigReal(1, 9), OneTenth = new BigReal(1, 10), NineTenth = new BigReal(9, 10),
			MinusOne = new BigReal(-1),
			One = new BigReal(1),
			Two = new BigReal(2),
			Zero = new BigReal();
		/// <summary>
		/// Each key is one character, so a lone '-' resolves to MinusOne, and '⅒' resolves to one
		/// tenth.
		/// </summary>
		public static readonly Dictionary<char, BigReal> Fraction = new Dictionary<char, BigReal>() {
			{ '-', MinusOne }, { '½', OneHalf }, { '⅓', OneThird }, { '⅔', TwoThird }, { '¼', OneForth }, { '¾', ThreeForth }, { '⅕', OneFifth }, { '⅖', TwoFifth },
			{ '⅗', ThreeFifth }, { '⅘', FourFifth }, { '⅙', OneSixth }, { '⅚', FiveSixth }, { '⅐', OneSeventh }, { '⅛', OneEighth }, { '⅜', ThreeEighth },
			{ '⅝', FiveEighth }, { '⅞', SevenEighth }, { '⅒', OneTenth }, { '⅑', OneNinth }
		};
		/// <summary>
		/// The key 'ℯ' is the script-e character, not ASCII 'e', so an exponent letter in a number
		/// never matches it.
		/// </summary>
		public static readonly Dictionary<char, Func<BigReal, BigReal>> Constant = new Dictionary<char, Func<BigReal, BigReal>>
		{
			{ 'π', (b) => b.Pi }, { 'ℯ', (b) => b.E  }
		};

		/// <summary>
		/// UpperCase is OR-ed onto the base flag to form the uppercase variant of that format.
		/// </summary>
		public static FormatList[] ListFormat { get; } = new FormatList[] {
			new FormatList(BigReal.Format.Automatic, "Automatic"),
			new FormatList(BigReal.Format.Automatic | BigReal.Format.UpperCase, "Automatic, uppercase"),
			new FormatList(BigReal.Format.MixedNumber, "Mixed number"),
			new FormatList(BigReal.Format.Fraction, "Fraction"),
			new FormatList(BigReal.Format.Number, "Number"),
			new FormatList(BigReal.Format.Decimal, "Decimal"),
			new FormatList(BigReal.Format.Exponent, "Scientific notation"),
			new FormatList(BigReal.Format.Exponent | BigReal.Format.UpperCase, "Scientific notation, uppercase"),
			new FormatList(BigReal.Format.AutoRepeatNumber, "Automatic repeating number"),
			new FormatList(BigReal.Format.AutoRepeatNumber | BigReal.Format.UpperCase, "Automatic repeating number, uppercase"),
			new FormatList(BigReal.Format.RepeatingDecimal, "Repeating decimal number"),
			new FormatList(BigReal.Format.RepeatingInExponent, "Repeating scientific notation"),
			new FormatList(BigReal.Format.RepeatingInExponent | BigReal.Format.UpperCase, "Repeating scientific notation, uppercase")
		};
		#endregion


	}

	/// <summary>
	/// A mutable pair of a format flag combination and its display label, used as the element type
	/// of ListFormat.
	/// </summary>
	public class FormatList
	{
		public BigReal.Format Format { get; set; }
		public string Label { get; set; }

		public FormatList(BigReal.Format format, string label)
		{
			Format = format;
			Label = label;
		}
	}
}
