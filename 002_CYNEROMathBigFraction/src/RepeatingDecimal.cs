using System;
using System.Numerics;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;

namespace CYNERO.Math.BigFraction
{
	/// <summary>
	/// Convert BigReal or Fraction to a Repeating Decimal
	/// </summary>
	public class RepeatingDecimal
	{
		/// <summary>
		/// Options for methodic conversion
		/// </summary>
		[Flags]
		public enum RepeatingFormat : byte
		{
			/// <summary>
			/// REPEAT_NONE, USE_WORK_PREC and EXPAND_WORK_PRECS are all zero, so they only name the
			/// absence of their flag; test with the nonzero flag, never with these.
			/// </summary>
			REPEAT_NONE = 0,     // non-repeating decimal
			REPEAT_YES = 1,      // repeating decimal
			USE_WORK_PREC = 0,   // use work precision in the calculation.
			USE_DISPLAY_PREC = 2,  // use display precision in the calculation.
			EXPAND_WORK_PRECS = 0, // expand or shrink work precisions of BigReal after the calculation
			KEEP_WORK_PREC = 4
		}

		/// <summary>
		/// Specify what should be return in Convert Fraction to Decimal method.
		/// </summary>
		[Flags]
		public enum ReturnConversion : byte
		{
			/// <summary>
			/// ReturnBoth equals ReturnBigReal | ReturnRepeatingDecimal, so each part can be tested
			/// by its own bit.
			/// </summary>
			ReturnNone = 0,
			ReturnBigReal = 1,
			ReturnRepeatingDecimal = 2,
			ReturnBoth = 3
		}

		public BigInteger Numerics { get; set; } = BigInteger.Zero;

		public BigInteger LeadingDecimal { get; set; } = BigInteger.Zero;

		public int LeadingDecimalLength { get; set; }

		public BigInteger Repeating { get; set; } = BigInteger.Zero;

		public int RepeatingLength { get; set; }

		public bool Positive { get; set; } = true;

		public RepeatingDecimal()
		{
		}

		public RepeatingDecimal(BigInteger big)
		{
			CreateFromBigInteger(big);
		}

		/// <summary>
		/// Folds the sign of Numerics into Positive so Numerics is always non-negative afterwards;
		/// calling it twice leaves the value unchanged.
		/// </summary>
		public void ManageSign()
		{
			Positive = Positive ^ Numerics.Sign < 0;
			Numerics = BigInteger.Abs(Numerics);
		}

		public void CreateFromBigInteger(BigInteger big)
		{
			this.Numerics = BigInteger.Abs(big);

			this.LeadingDecimal = BigInteger.Zero;
			this.LeadingDecimalLength = 0;

			this.Repeating = BigInteger.Zero;
			this.RepeatingLength = 0;

			this.Positive = big.Sign >= 0;
		}

		public static implicit operator RepeatingDecimal(BigInteger big)
		{
			return new RepeatingDecimal(big);
		}


		/// <summary>
		/// Const values such as NaN and infinities match no case and leave the default zero,
		/// positive.
		/// </summary>
		public RepeatingDecimal(BigReal big, RepeatingFormat format)
		{
			switch (big.Type)
			{
				case BigType.Int:
					CreateFromBigInteger(big.A);
					break;
				case BigType.Decimal:
					CreateDecimal(big, format);
					break;
				case BigType.Fraction:
					RepeatingDecimal rDecimal = ConvertFraction(big, format);
					Numerics = rDecimal.Numerics;
					LeadingDecimal = rDecimal.LeadingDecimal;
					LeadingDecimalLength = rDecimal.LeadingDecimalLength;
					Repeating = rDecimal.Repeating;
					RepeatingLength = rDecimal.RepeatingLength;
					Positive = rDecimal.Positive;
					break;
			}

			ManageSign();
		}

		public void CreateDecimal(BigReal bigReal, RepeatingFormat format)
		{
			BigReal big = bigReal.Clone();
			// The zero REPEAT_NONE is used here only as "flag not set".
			if ((format & RepeatingFormat.USE_DISPLAY_PREC) != RepeatingFormat.REPEAT_NONE)
			{
				big.WorkingPrecision = big.DisplayPrecision;
				big.Reduce();
			}

			// Number of digits of A that fall after the decimal point; for A = 12345 with B = 2
			// (five digits, exponent 2), exp10 is 3, giving 12.345.
			BigInteger exp10 = (BigInteger)big.ExponentA - big.B;

			if (exp10 > 0)
			{
				Numerics = BigInteger.DivRem(BigInteger.Abs(big.A), BigReal.Pow10(exp10), out BigInteger remainder);
				LeadingDecimal = remainder;
				LeadingDecimalLength = (int)exp10;
			}
			else
				CreateFromBigInteger(big.A * BigReal.Pow10(-exp10));

			Positive = big.Sign >= 0;
		}

		public static RepeatingDecimal ConvertFraction(BigReal real, RepeatingFormat format)
		{
			// default option is returning repeating decimal only
			return ConvertFraction(real, format, out _, ReturnConversion.ReturnRepeatingDecimal);
		}


		/// <summary>
		/// big receives the decimal BigReal only when ReturnBigReal is requested; otherwise it
		/// stays null. Returns null when no RepeatingDecimal is requested.
		/// </summary>
		public static RepeatingDecimal ConvertFraction(BigReal real,
			RepeatingFormat format, out BigReal big, ReturnConversion @return = ReturnConversion.ReturnBoth)
		{
			big = null;

			if (@return == ReturnConversion.ReturnNone)
				return null;

			if (real.Type == BigType.Decimal)
			{
				if ((@return & ReturnConversion.ReturnBigReal) != 0)
					big = real.Clone();

				if ((@return & ReturnConversion.ReturnRepeatingDecimal) == 0)
					return null;

				// no conversion needed
				return new RepeatingDecimal(real, format);
			}

			if (real.Type == BigType.Int)
			{
				// saving work precisions
				if ((@return & ReturnConversion.ReturnBigReal) != 0)
					big = real.Clone(BigType.Decimal, BigRealConst.PRESET_WORK_PRECISION);

				if ((@return & ReturnConversion.ReturnRepeatingDecimal) == 0)
					return null;

				// Int doesn't need conversion
				return new RepeatingDecimal(real.A);
			}

			// Function starts from here
			big = BigReal.Abs(real);
			if ((format & RepeatingFormat.USE_DISPLAY_PREC) != RepeatingFormat.REPEAT_NONE)
			{
				big.WorkingPrecision = big.DisplayPrecision;
				big.Reduce();
			}

			RepeatingDecimal rep = new RepeatingDecimal { Positive = real.Sign >= 0 };

			/* In order to convert a fraction to a decimal,
			* the denominator has to be factorized into 10 * 2^a * 5^b form.
			* At least one of either 2 or 5 should have power of 0 (2^0 = 1, 5^0= 1).
			* 
			* Once the fraction in that form, then the power of 10 in the denominator becomes
			* number of precisionss of the result decimal.
			*
			* Then the fraction will be converted into a*10^t form, where t is the number of 
			* precisions. This is an exact conversion. However, result will have an additional
			* digits if the work precision is bigger than the number of precisions, and the limit
			* rounds the result. 
			*
			* The result decimal is the inverse mod of the converted decimal.
			*/

			// factorize out denominator into 2^a * 5^b * 10^t form.

			BigInteger denom = big.B;
			// counts[0] is the number of factors of 10, counts[1] of 5 and counts[2] of 2 in the
			// denominator; later counts[1] is reused for the repeating length or the exponent.
			int[] counts = new int[3];
			while (denom % 10 == 0)
			{
				denom /= 10;
				counts[0] += 1;
			}
			while (denom % 5 == 0)
			{
				denom /= 5;
				counts[1]++;
			}
			while (denom % 2 == 0)
			{
				denom /= 2;
				counts[2]++;
			}
			// Balances the leftover 2s and 5s by scaling the numerator, turning each into another
			// 10; for 3/8 the denominator 2^3 becomes 10^3 and the numerator 375.
			while (counts[1] != counts[2])
			{
				// multiply 2 or 5 until 2^a = 5^a (where a >= 0)
				if (counts[1] > counts[2])
				{
					big.A *= 2;
					counts[1]--;
					counts[0] += 1;
				}
				else
				{
					big.A *= 5;
					counts[2]--;
					counts[0] += 1;
				}
			}

			// Only 2s and 5s were present, so the decimal terminates and no repeating part exists.
			if (denom == BigInteger.One)
			{
				// the fraction still has the 10^t term as denominator

				// The last fraction may have exponent terms which represent the number of 
				// precisions of decimal terms greater than the work precision of the BigReal.
				// Reduce them for effective decimal representaion.
				while (big.A % 10 == 0)
				{
					big.A /= 10;
					counts[0]--;
				}

				counts[1] = big.ExponentA - counts[0]; // exponent for BigReal part

				// Shrink work precision to ExponentA, if the precision is bigger.
				if (big.WorkingPrecision < big.ExponentA && (format & RepeatingFormat.KEEP_WORK_PREC) == RepeatingFormat.REPEAT_NONE)
					big.WorkingPrecision = (byte)(big.ExponentA > byte.MaxValue ? byte.MaxValue : big.ExponentA);

				if ((@return & ReturnConversion.ReturnRepeatingDecimal) != 0)
				{
					// A negative count means trailing zeros were stripped beyond the decimal
					// point, so the numerator must be multiplied back up instead.
					if (counts[0] > 0)  // if number of precision is greater than 0, divide them separately
					{
						rep.Numerics = BigInteger.DivRem(big.A, BigReal.Pow10(counts[0]), out denom);
						rep.LeadingDecimal = denom;
						rep.LeadingDecimalLength = counts[0];
					}
					else
						rep.Numerics = big.A * BigReal.Pow10(-counts[0]);
				}
			}
			else
			{
				// the denominator has additional terms rather than 10^t power.
				// I am trying to get the fraction to decimal by inverse modulo operations.
				// The precisions will end at repeating decimals mostly

				if ((format & RepeatingFormat.REPEAT_YES) != 0)
				{
					big.B = denom;  // additional terms
					rep.Numerics = BigInteger.DivRem(big.A, big.B * BigReal.Pow10(counts[0]), out denom);
					rep.LeadingDecimalLength = counts[0];  // exisitng termis times fmod

					// Now we have to find the periphery of the repeating part of the decimal.
					// Start with start from long leading decimal term, find the reminder is 0,
					// and increase 9 until the mod is 0.
					// The reason it starts from number exponent power minus 1 is because it will increase create zero ending decimal
					// if it is not multiple of 9.
					counts[1] = BigReal.Exponent(big.B) + 1; // new leading decimal length.
					// Searches for the smallest run of nines divisible by the remaining
					// denominator; its length is the period, e.g. 7 divides 999999, so 1/7 repeats
					// every six digits.
					big.A = BigReal.Pow10(counts[1]) - BigInteger.One;
					while (big.A % big.B != BigInteger.Zero)
					{
						counts[1]++;
						big.A = big.A * 10 + 9;
					}

					// transform fraction to decimal.
					big.B = denom * big.A / big.B;
					rep.LeadingDecimal = BigInteger.DivRem(big.B, big.A, out denom);

					rep.Repeating = denom;
					rep.RepeatingLength = counts[1];

					if ((@return & ReturnConversion.ReturnBigReal) != 0)
					{
						// calculate
						big.B = BigReal.Exponent(rep.Numerics);
						// Builds the BigReal from as many digits as the working precision holds;
						// the repeating part is rounded into the last digits only when room
						// remains.
						if (big.WorkingPrecision < (int)(big.B))
							big.A = rep.Numerics;
						else if (big.WorkingPrecision < (int)(big.B + rep.LeadingDecimalLength))
							// add leading decimal terms that can be represented within working precision
							big.A = rep.Numerics * BigReal.Pow10(rep.LeadingDecimalLength) + rep.LeadingDecimal;
						else
						{
							denom = BigReal.Pow10(big.WorkingPrecision - big.B - rep.LeadingDecimalLength);
							big.A = (rep.Numerics * BigReal.Pow10(rep.LeadingDecimalLength) + rep.LeadingDecimal) * denom +
								BigReal.DivRound(denom * rep.Repeating, big.A, big.RoundingMode);
						}
						// exponent for BigReal part: the digits of A less those after the point
						counts[1] = big.ExponentA - (big.WorkingPrecision < (int)big.B ? 0 : big.WorkingPrecision < (int)(big.B + rep.LeadingDecimalLength) ? rep.LeadingDecimalLength : big.WorkingPrecision - (int)big.B);
					}
				}
				else
				{

					// Didn't choose to show repeating terms
					// multiply BigReal.Pow10(BigReal.WorkingPrecision) and divide it by the denominator.
					// I could do it with BigReal.Divide, but since it calls BigReal.Reduce, so it doesn't worth it.
					if (counts[0] < big.WorkingPrecision)
					{
						big.A *= BigReal.Pow10(big.WorkingPrecision - counts[0]);
						counts[0] = big.WorkingPrecision;
					}
					big.A = BigReal.DivRound(big.A, denom, big.RoundingMode);

					counts[1] = big.ExponentA - counts[0]; // exponent for BigReal part
					if ((@return & ReturnConversion.ReturnRepeatingDecimal) != 0)
					{
						rep.Numerics = BigInteger.DivRem(big.A, BigReal.Pow10(counts[0]), out denom);
						rep.LeadingDecimal = denom;
						rep.LeadingDecimalLength = denom == 0 ? 0 : counts[0];
					}
				}
			}

			if ((@return & ReturnConversion.ReturnBigReal) != 0)
			{
				big.B = counts[1];
				if (!rep.Positive)
					big.A = -big.A;
				big.Type = BigType.Decimal;
				big.Reduce();
			}

			return rep;
		}

		/// <summary>
		/// Recombines the parts as Numerics + (Leading + Repeating/(10^r - 1)) / 10^l; for 0.1[6]
		/// that is (1 + 6/9) / 10 = 1/6.
		/// </summary>
		public static explicit operator BigReal(RepeatingDecimal @decimal)
		{
			@decimal.ManageSign();
			return (BigReal)(@decimal.Numerics.Sign < 0 ^ !@decimal.Positive ? -1 : 1) *
				((BigReal)@decimal.Numerics + (@decimal.LeadingDecimalLength + @decimal.RepeatingLength > 0 ?
				(new BigReal(@decimal.LeadingDecimalLength > 0 ? @decimal.LeadingDecimal : BigInteger.Zero) +
					(@decimal.RepeatingLength > 0 ? new BigReal(@decimal.Repeating, BigReal.Pow10(@decimal.RepeatingLength) - 1) : (BigReal)0)) / (BigReal)BigReal.Pow10(@decimal.LeadingDecimalLength) : (BigReal)0));
		}

		public static implicit operator RepeatingDecimal(BigReal big)
		{
			return new RepeatingDecimal(big, RepeatingFormat.REPEAT_YES);
		}

		public static RepeatingDecimal Parse(string str, NumberStyles styles, IFormatProvider provider)
		{
			// The bracketed form is handled only when exponents are allowed; otherwise the whole
			// text goes to the plain parser.
			if (str.Contains("[") && str.Contains("]") && (styles & NumberStyles.AllowExponent) != 0)
			{
				int[] marks = { str.IndexOf(((NumberFormatInfo)provider.GetFormat(typeof(NumberFormatInfo))).NumberDecimalSeparator),
					str.IndexOf('['), str.IndexOf(']'), str.Length };

				// Splits "int.lead[rep]" plus an optional exponent after the closing bracket; the
				// exponent substring skips two characters, the bracket and the exponent letter.
				return Parse(marks[0] == 0 ? "" : str.Substring(0, marks[0]),
					marks[0] + 1 == marks[1] ? "" : str.Substring(marks[0] + 1, marks[1] - marks[0] - 1),
					marks[1] + 1 == marks[2] ? "" : str.Substring(marks[1] + 1, marks[2] - marks[1] - 1),
					marks[2] + 1 == marks[3] ? "" : str.Substring(marks[2] + 2, marks[3] - marks[2] - 2),
					styles, provider);
			}

			return (RepeatingDecimal)BigReal.Parse(str, styles, provider);
		}

		public static RepeatingDecimal Parse(string numerics, string leadingDecimal,
			string repeatingDecimal, string exponent, NumberStyles styles, IFormatProvider provider)
		{
			// Without an exponent the parts are combined directly; otherwise the value is scaled
			// by 10 to that power through BigReal.
			if (exponent.Trim() == "")
				return Parse(numerics, leadingDecimal, repeatingDecimal, styles, provider);

			return (RepeatingDecimal)
				((BigReal)Parse(numerics, leadingDecimal, repeatingDecimal, styles, provider) * ((BigReal)10 ^ int.Parse(exponent)));
		}

		public static RepeatingDecimal Parse(string numerics,
			string leadingDecimal, string repeatingDecimal, NumberStyles styles, IFormatProvider provider)
		{
			// A bare negative sign as the integer part counts as zero, so "-.5" keeps its sign
			// through Positive while Numerics stays zero.
			RepeatingDecimal rep = new RepeatingDecimal
			{
				Numerics = numerics.Length == 0 ? BigInteger.Zero :
					numerics == BigReal.NumberFormatInfo(provider).NegativeSign ? BigInteger.Zero : BigInteger.Abs(BigInteger.Parse(numerics, styles, provider)),

				LeadingDecimal = leadingDecimal.Length == 0 ? BigInteger.Zero : BigInteger.Parse(leadingDecimal, styles, provider),
				LeadingDecimalLength = leadingDecimal.Length,
				Repeating = repeatingDecimal.Length == 0 ? BigInteger.Zero : BigInteger.Parse(repeatingDecimal, styles, provider),
				RepeatingLength = repeatingDecimal.Length,

				Positive = !numerics.StartsWith(BigReal.NumberFormatInfo(provider).NegativeSign)
			};
			return rep;
		}

		public string ToExponentString(bool isCapitalE, IFormatProvider provider)
		{
			ManageSign();
			NumberFormatInfo numberFormatInfo = BigReal.NumberFormatInfo(provider);

			StringBuilder build = new StringBuilder();

			// With no integer part the exponent is negative and the mantissa must start at the
			// first nonzero fractional digit.
			if (Numerics.Sign == 0)
			{
				if (LeadingDecimal.Sign == 0 || LeadingDecimalLength <= 0)
				{
					// Repeating only
					if (Repeating == BigInteger.Zero || RepeatingLength <= 0)
						return BigInteger.Zero.ToString(provider);

					build.Append(Repeating.ToString());
					int strLength = build.Length;

					if (RepeatingLength > strLength)
						build.Append('0', RepeatingLength - strLength);

					// With only a repeating part the first digit moves before the separator and is
					// appended again to close the rotated period; 0.[3] becomes 3.[3]e-1.
					build.Insert(1, numberFormatInfo.NumberDecimalSeparator + "[").Append(build[0]).Append("]").Append(isCapitalE ? 'E' : 'e')
							.Append(numberFormatInfo.NegativeSign).Append(LeadingDecimalLength + RepeatingLength - strLength + 1);
				}
				else
				{

					build.Append(LeadingDecimal.ToString("D"));
					if (Repeating.Sign != 0 || RepeatingLength > 0)
						build.Append('[').Append(Repeating.ToString("D" + RepeatingLength)).Append(']');

					if (build.Length > 1)
						build.Insert(1, numberFormatInfo.NumberDecimalSeparator);
					build.Append(isCapitalE ? 'E' : 'e').Append(numberFormatInfo.NegativeSign).Append(LeadingDecimalLength - BigReal.Exponent(LeadingDecimal));
				}
			}
			else
			{
				int exponent = BigReal.Exponent(Numerics);
				build.Append(Numerics.ToString() + DecimalPart(provider));
				if (build.Length > 1)
					build.Insert(1, numberFormatInfo.NumberDecimalSeparator);

				build.Append((isCapitalE ? 'E' : 'e') + (exponent < 0 ? "" : numberFormatInfo.PositiveSign) + exponent);
			}

			if (!Positive)
				build.Insert(0, numberFormatInfo.NegativeSign);

			return build.ToString();
		}

		public string ToExponentString(bool isCapitalE = false)
		{
			return ToExponentString(isCapitalE, CultureInfo.CurrentCulture);
		}

		public string ToDecimalString(IFormatProvider provider)
		{
			ManageSign();
			NumberFormatInfo numberFormatInfo = BigReal.NumberFormatInfo(provider);
			return (Positive ? "" : numberFormatInfo.NegativeSign) + Numerics.ToString() + (LeadingDecimalLength + RepeatingLength > 0 ? numberFormatInfo.NumberDecimalSeparator + DecimalPart(provider) : "");
		}

		public string ToDecimalString()
		{
			return ToDecimalString(CultureInfo.CurrentCulture);
		}

		public string ToString(bool isCapitalE, IFormatProvider provider)
		{
			// Switches to scientific form once the integer part reaches four digits or a pure
			// fraction has three or more fractional digits.
			return Numerics >= 1000 || (Numerics.Sign == 0 && LeadingDecimalLength + RepeatingLength >= 3) ? ToExponentString(isCapitalE, provider) : ToDecimalString(provider);
		}

		public string ToString(IFormatProvider provider)
		{
			return ToString(false, provider);
		}

		public string ToString(bool isCapitalE)
		{
			return ToString(isCapitalE, CultureInfo.CurrentCulture);
		}

		public override string ToString()
		{
			return ToString(false);
		}

		public string DecimalPart(IFormatProvider provider)
		{
			// Both parts are padded to their stored lengths so leading zeros lost by BigInteger
			// survive; a zero repeating part is omitted.
			return (LeadingDecimalLength > 0 ? LeadingDecimal.ToString(provider).PadLeft(LeadingDecimalLength, '0') : "") +
				(Repeating.Sign != 0 && RepeatingLength > 0 ? "[" + Repeating.ToString(provider).PadLeft(RepeatingLength, '0') + "]" : "");
		}

		public string ToFullString()
		{
			return "(RepeatingDecimal) = " + ToString() +
				"; Numerics = " + Numerics.ToString() + ", Leading = " + LeadingDecimal.ToString() + ", Repeating = " + Repeating.ToString() +
				", Leading Length = " + LeadingDecimalLength + ", Repeating Length = " + RepeatingLength + ", + = " + Positive;
		}
	}

}
