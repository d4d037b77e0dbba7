using System;
using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;

namespace CYNERO.Math.BigFraction
{
	/// <summary>
	/// A real number held exactly where it can be. Int is A; Fraction is A/B, reduced, with B &gt; 1;
	/// Decimal is A x 10^(B - ExponentA), the digits of A after a point moved B places (A = 12345,
	/// B = 2 is 12.345), rounded to WorkingPrecision digits; Const holds BigRealConst's NaN or
	/// infinity code in A. Operations return new values and never change their operands.
	/// </summary>
	public class BigReal
	{
		/// <summary>
		/// Output formats. Repeating marks the repeating forms: with Decimal it gives the repeating
		/// decimal, with Decimal and Exponent the repeating scientific notation, and with Exponent
		/// alone the choice between the two. UpperCase writes E for the exponent.
		/// </summary>
		[Flags]
		public enum Format
		{
			Automatic = 0,
			Number = 1,
			Decimal = 2,
			Exponent = 4,
			Repeating = 8,
			Fraction = 16,
			MixedNumber = 32,
			UpperCase = 64,
			AutoRepeatNumber = Exponent | Repeating,
			RepeatingDecimal = Decimal | Repeating,
			RepeatingInExponent = Decimal | Exponent | Repeating
		}

		public static BigReal Zero => BigRealStatic.Zero;
		public static BigReal One => BigRealStatic.One;
		public static BigReal NaN => BigRealStatic.NaN;

		public BigType Type { get; set; } = BigType.Int;
		public BigInteger A { get; set; } = BigInteger.Zero;
		public BigInteger B { get; set; } = BigInteger.One;
		public byte WorkingPrecision { get; set; } = BigRealConst.PRESET_WORK_PRECISION;
		public byte DisplayPrecision => (byte)(WorkingPrecision - BigRealConst.GAP_WORK_DISPLAY_PRECISION);
		public RoundMode RoundingMode { get; set; } = RoundMode.HalfEven;

		public BigReal()
		{
		}

		public BigReal(BigInteger a)
		{
			A = a;
		}

		public BigReal(BigInteger a, BigInteger b)
		{
			A = a;
			B = b;
			Type = BigType.Fraction;
			Reduce();
		}

		/// <summary>
		/// The count of A's digits; 0 has none.
		/// </summary>
		public int ExponentA => A.IsZero ? 0 : Exponent(A) + 1;

		public int Sign => A.Sign;

		public bool IsNan => Type == BigType.Const && A == BigRealConst.NAN;

		public BigReal Pi => Constant(BigRealConst.Pi);

		public BigReal E => Constant(BigRealConst.E);

		BigReal Constant(string digits)
		{
			var constant = new BigReal(BigInteger.Parse(digits.Substring(0, WorkingPrecision + 1))) { Type = BigType.Decimal, B = 1, WorkingPrecision = WorkingPrecision, RoundingMode = RoundingMode };
			constant.Reduce();
			return constant;
		}

		#region static helpers
		/// <summary>
		/// floor(log10 |x|); 0 for 0.
		/// </summary>
		public static int Exponent(BigInteger x)
		{
			return x.IsZero ? 0 : BigInteger.Abs(x).ToString(CultureInfo.InvariantCulture).Length - 1;
		}

		public static BigInteger Pow10(int power)
		{
			return BigInteger.Pow(10, power);
		}

		public static BigInteger Pow10(BigInteger power)
		{
			return Pow10((int)power);
		}

		/// <summary>
		/// a / b rounded to an integer by the given mode.
		/// </summary>
		public static BigInteger DivRound(BigInteger a, BigInteger b, RoundMode mode)
		{
			BigInteger quotient = BigInteger.DivRem(a, b, out BigInteger remainder);
			if (remainder.IsZero)
				return quotient;
			int sign = a.Sign * b.Sign;
			int half = (BigInteger.Abs(remainder) * 2).CompareTo(BigInteger.Abs(b));
			switch (mode)
			{
				case RoundMode.Ceiling: return sign > 0 ? quotient + 1 : quotient;
				case RoundMode.Floor: return sign < 0 ? quotient - 1 : quotient;
				case RoundMode.HalfUp: return half >= 0 ? quotient + sign : quotient;
				case RoundMode.HalfEven: return half > 0 || (half == 0 && !quotient.IsEven) ? quotient + sign : quotient;
				default: return quotient;
			}
		}

		public static NumberFormatInfo NumberFormatInfo(IFormatProvider provider)
		{
			return System.Globalization.NumberFormatInfo.GetInstance(provider);
		}

		public static BigReal Abs(BigReal value)
		{
			BigReal abs = value.Clone();
			if (abs.Type != BigType.Const || abs.A < 0)
				abs.A = BigInteger.Abs(abs.A);
			return abs;
		}
		#endregion

		#region conversion between types
		public BigReal Clone()
		{
			return (BigReal)MemberwiseClone();
		}

		/// <summary>
		/// The same value as the given type; to Int it is rounded by RoundingMode, to Decimal it is
		/// rounded to the given count of digits, which becomes its WorkingPrecision.
		/// </summary>
		public BigReal Clone(BigType type, int precision)
		{
			if (!ToRational(out BigInteger numerator, out BigInteger denominator))
				return Clone();
			BigReal clone = type == BigType.Int ? new BigReal(DivRound(numerator, denominator, RoundingMode))
				: FromRational(numerator, denominator, type == BigType.Decimal, (byte)precision);
			clone.WorkingPrecision = (byte)precision;
			clone.RoundingMode = RoundingMode;
			return clone;
		}

		/// <summary>
		/// Brings the value to its plainest form: a Fraction reduced to lowest terms, an Int when
		/// its denominator is 1; a Decimal rounded to WorkingPrecision digits, without trailing
		/// zeros.
		/// </summary>
		public void Reduce()
		{
			if (Type == BigType.Fraction)
			{
				BigInteger gcd = BigInteger.GreatestCommonDivisor(A, B);
				if (B.Sign < 0)
					gcd = -gcd;
				if (!gcd.IsZero)
				{
					A /= gcd;
					B /= gcd;
				}
				if (B.IsOne)
					Type = BigType.Int;
			}
			else if (Type == BigType.Decimal)
			{
				if (ExponentA > WorkingPrecision)
				{
					A = DivRound(A, Pow10(ExponentA - WorkingPrecision), RoundingMode);
					// Rounding up 99.9 to 100 gives one digit more: the point moves one place.
					if (ExponentA > WorkingPrecision)
					{
						A /= 10;
						B += 1;
					}
				}
				while (!A.IsZero && (A % 10).IsZero)
					A /= 10;
				if (A.IsZero)
					B = 0;
			}
		}

		/// <summary>
		/// numerator / denominator with a positive denominator; false for NaN and the infinities.
		/// </summary>
		bool ToRational(out BigInteger numerator, out BigInteger denominator)
		{
			numerator = A;
			denominator = BigInteger.One;
			if (Type == BigType.Fraction)
				denominator = B;
			else if (Type == BigType.Decimal)
			{
				int exponent = (int)B - ExponentA;
				if (exponent >= 0)
					numerator *= Pow10(exponent);
				else
				{
					denominator = Pow10(-exponent);
					BigInteger gcd = BigInteger.GreatestCommonDivisor(numerator, denominator);
					numerator /= gcd;
					denominator /= gcd;
				}
			}
			return Type != BigType.Const;
		}

		/// <summary>
		/// An exact Int or Fraction, or a Decimal rounded to the given digits; a zero denominator
		/// gives an infinity, or NaN for 0/0.
		/// </summary>
		static BigReal FromRational(BigInteger numerator, BigInteger denominator, bool asDecimal, byte precision)
		{
			if (denominator.IsZero)
				return new BigReal { Type = BigType.Const, A = numerator.Sign };
			if (!asDecimal)
				return new BigReal(numerator, denominator) { WorkingPrecision = precision };

			if (denominator.Sign < 0)
			{
				numerator = -numerator;
				denominator = -denominator;
			}
			// Scales by 10^shift so that the quotient has exactly the wanted digits.
			int shift = precision - Exponent(numerator) + Exponent(denominator);
			BigInteger digits = Quotient(numerator, denominator, shift);
			if (Exponent(digits) >= precision)
				digits = Quotient(numerator, denominator, --shift);
			var real = new BigReal(digits) { Type = BigType.Decimal, WorkingPrecision = precision };
			real.B = real.ExponentA - shift;
			real.Reduce();
			return real;
		}

		/// <summary>
		/// numerator x 10^shift / denominator, rounded half to even.
		/// </summary>
		static BigInteger Quotient(BigInteger numerator, BigInteger denominator, int shift)
		{
			return shift >= 0 ? DivRound(numerator * Pow10(shift), denominator, RoundMode.HalfEven)
				: DivRound(numerator, denominator * Pow10(-shift), RoundMode.HalfEven);
		}
		#endregion

		#region arithmetic
		/// <summary>
		/// Exact for Int and Fraction operands; a Decimal operand makes the result a Decimal at the
		/// larger working precision. NaN, the infinities and division by zero follow IEEE doubles.
		/// </summary>
		static BigReal Operate(BigReal left, BigReal right, char operation)
		{
			if (!left.ToRational(out BigInteger a, out BigInteger b) | !right.ToRational(out BigInteger c, out BigInteger d))
			{
				double x = left.Type == BigType.Const ? ToDouble(left) : left.Sign, y = right.Type == BigType.Const ? ToDouble(right) : right.Sign;
				return FromDouble(operation == '+' ? x + y : operation == '-' ? x - y : operation == '*' ? x * y : x / y);
			}

			BigInteger numerator, denominator;
			switch (operation)
			{
				case '+': numerator = a * d + c * b; denominator = b * d; break;
				case '-': numerator = a * d - c * b; denominator = b * d; break;
				case '*': numerator = a * c; denominator = b * d; break;
				default: numerator = a * d; denominator = b * c; break;
			}
			BigReal result = FromRational(numerator, denominator, left.Type == BigType.Decimal || right.Type == BigType.Decimal,
				System.Math.Max(left.WorkingPrecision, right.WorkingPrecision));
			result.RoundingMode = left.RoundingMode;
			return result;
		}

		static double ToDouble(BigReal constant)
		{
			return constant.IsNan ? double.NaN : constant.A > 0 ? double.PositiveInfinity : double.NegativeInfinity;
		}

		static BigReal FromDouble(double value)
		{
			if (double.IsNaN(value))
				return new BigReal { Type = BigType.Const, A = BigRealConst.NAN };
			if (double.IsInfinity(value))
				return new BigReal { Type = BigType.Const, A = value > 0 ? BigRealConst.POSITIVE_INFINITY : BigRealConst.NEGATIVE_INFINITY };
			return Parse(value.ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public BigReal Add(BigReal value) => Operate(this, value, '+');
		public BigReal Subtract(BigReal value) => Operate(this, value, '-');
		public BigReal Multiply(BigReal value) => Operate(this, value, '*');
		public BigReal Divide(BigReal value) => Operate(this, value, '/');

		/// <summary>
		/// 1 / this: a new value when newInstance is true, otherwise this one changed.
		/// </summary>
		public BigReal Invert(bool newInstance)
		{
			BigReal inverse = Operate(One, this, '/');
			if (newInstance)
				return inverse;
			Type = inverse.Type;
			A = inverse.A;
			B = inverse.B;
			return this;
		}

		public static BigReal operator +(BigReal left, BigReal right) => Operate(left, right, '+');
		public static BigReal operator -(BigReal left, BigReal right) => Operate(left, right, '-');
		public static BigReal operator *(BigReal left, BigReal right) => Operate(left, right, '*');
		public static BigReal operator /(BigReal left, BigReal right) => Operate(left, right, '/');

		/// <summary>
		/// value to an integer power by squaring; a negative power inverts.
		/// </summary>
		public static BigReal operator ^(BigReal value, int power)
		{
			BigReal result = One, square = value;
			for (int left = System.Math.Abs(power); left > 0; left >>= 1, square = square * square)
				if ((left & 1) == 1)
					result = result * square;
			return power < 0 ? result.Invert(true) : result * One;
		}

		public static implicit operator BigReal(int value) => new BigReal(value);
		public static implicit operator BigReal(long value) => new BigReal(value);
		public static implicit operator BigReal(BigInteger value) => new BigReal(value);
		public static explicit operator BigReal(double value) => FromDouble(value);
		#endregion

		#region parse
		/// <summary>
		/// Reads an integer, decimal or scientific number (12, -.002, 8.6e+7), a fraction or mixed
		/// number (22/7, 5 8/9, - 1 2/7), a repeating decimal in brackets (-0.32[1], 3.1[4]e+01),
		/// one character of BigRealStatic.Fraction or BigRealStatic.Constant after any '-' factors
		/// (½, -π), and the NaN and infinity symbols.
		/// </summary>
		public static BigReal Parse(string s, NumberStyles styles, IFormatProvider provider)
		{
			NumberFormatInfo info = NumberFormatInfo(provider);
			string text = s.Trim();
			if (text == info.NaNSymbol || text == info.PositiveInfinitySymbol || text == info.NegativeInfinitySymbol)
				return FromDouble(double.Parse(text, NumberStyles.Float, info));

			if (text.Contains("[") && text.Contains("]") && (styles & NumberStyles.AllowExponent) != 0)
				return (BigReal)RepeatingDecimal.Parse(text, styles, provider);

			BigReal factor = One;
			string rest = text;
			while (rest.Length > 1 && rest[0] == '-')
			{
				factor = factor * BigRealStatic.Fraction['-'];
				rest = rest.Substring(1).TrimStart();
			}
			if (rest.Length == 1 && rest[0] != '-' && BigRealStatic.Fraction.TryGetValue(rest[0], out BigReal fraction))
				return factor * fraction;
			if (rest.Length == 1 && BigRealStatic.Constant.TryGetValue(rest[0], out Func<BigReal, BigReal> constant))
				return factor * constant(new BigReal());

			int slash = text.IndexOf('/');
			if (slash >= 0)
			{
				bool negative = text.StartsWith(info.NegativeSign, StringComparison.Ordinal);
				string[] whole = (negative ? text.Substring(info.NegativeSign.Length, slash - info.NegativeSign.Length) : text.Substring(0, slash))
					.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (whole.Length < 1 || whole.Length > 2)
					throw new FormatException("Not a fraction: " + s);
				BigInteger denominator = BigInteger.Parse(text.Substring(slash + 1), NumberStyles.None, info);
				BigInteger numerator = BigInteger.Parse(whole[whole.Length - 1], NumberStyles.None, info);
				if (whole.Length == 2)
					numerator += BigInteger.Parse(whole[0], NumberStyles.None, info) * denominator;
				return Operate(negative ? -numerator : numerator, denominator, '/');
			}

			Match number = Regex.Match(text, "^([" + Regex.Escape(info.NegativeSign + info.PositiveSign) + "]?)([0-9]*)(?:" +
				Regex.Escape(info.NumberDecimalSeparator) + "([0-9]*))?(?:[eE]([-+]?[0-9]+))?$");
			string digits = number.Groups[2].Value + number.Groups[3].Value;
			if (!number.Success || digits.Length == 0 || (number.Groups[4].Success && (styles & NumberStyles.AllowExponent) == 0))
				throw new FormatException("Not a number: " + s);

			BigInteger a = BigInteger.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);
			if (number.Groups[1].Value == info.NegativeSign)
				a = -a;
			if (!number.Groups[3].Success && !number.Groups[4].Success)
				return new BigReal(a);

			var real = new BigReal(a) { Type = BigType.Decimal };
			real.B = real.ExponentA - number.Groups[3].Value.Length + (number.Groups[4].Success ? int.Parse(number.Groups[4].Value, CultureInfo.InvariantCulture) : 0);
			real.Reduce();
			return real;
		}

		public static bool TryParse(string s, out BigReal result)
		{
			try
			{
				result = Parse(s, NumberStyles.Float, CultureInfo.CurrentCulture);
				return true;
			}
			catch (Exception)
			{
				result = null;
				return false;
			}
		}
		#endregion

		#region print
		/// <summary>
		/// Prints in the given format. Automatic prints an Int as an integer, a Fraction as a
		/// fraction while its numerator and denominator have no more digits together than
		/// DisplayPrecision, and any other value as a decimal number, in scientific notation once
		/// the decimal form would need more than DisplayPrecision digits.
		/// </summary>
		public string ToString(Format format)
		{
			NumberFormatInfo info = NumberFormatInfo(CultureInfo.CurrentCulture);
			bool upper = (format & Format.UpperCase) != 0;
			if (Type == BigType.Const)
				return IsNan ? info.NaNSymbol : A > 0 ? info.PositiveInfinitySymbol : info.NegativeInfinitySymbol;

			ToRational(out BigInteger numerator, out BigInteger denominator);
			BigReal display = Clone(BigType.Decimal, DisplayPrecision);
			switch (format & ~Format.UpperCase)
			{
				case Format.Number:
					return DivRound(numerator, denominator, RoundingMode).ToString(info);
				case Format.Decimal:
					return new RepeatingDecimal(display, RepeatingDecimal.RepeatingFormat.REPEAT_NONE).ToDecimalString(info);
				case Format.Exponent:
					return display.ToScientificString(upper, info);
				case Format.Fraction:
					return numerator.ToString(info) + (denominator.IsOne ? "" : "/" + denominator.ToString(info));
				case Format.MixedNumber:
					if (denominator.IsOne || BigInteger.Abs(numerator) < denominator)
						goto case Format.Fraction;
					return BigInteger.Divide(numerator, denominator).ToString(info) + " " +
						BigInteger.Abs(numerator % denominator).ToString(info) + "/" + denominator.ToString(info);
				case Format.RepeatingDecimal:
					return ((RepeatingDecimal)this).ToDecimalString(info);
				case Format.RepeatingInExponent:
					return ((RepeatingDecimal)this).ToExponentString(upper, info);
				case Format.AutoRepeatNumber:
					return ((RepeatingDecimal)this).ToString(upper, info);
			}

			if (Type == BigType.Int || (Type == BigType.Fraction && ExponentA + B.ToString(info).Length <= DisplayPrecision))
				return ToString(Format.Fraction);
			int length = System.Math.Max((int)display.B, display.ExponentA) - System.Math.Min((int)display.B, 0);
			return length > DisplayPrecision ? display.ToScientificString(upper, info)
				: new RepeatingDecimal(display, RepeatingDecimal.RepeatingFormat.REPEAT_NONE).ToDecimalString(info);
		}

		/// <summary>
		/// A Decimal as d.ddde+x, e.g. -500 as -5e+2.
		/// </summary>
		string ToScientificString(bool upper, NumberFormatInfo info)
		{
			string digits = BigInteger.Abs(A).ToString(CultureInfo.InvariantCulture);
			int exponent = A.IsZero ? 0 : (int)B - 1;
			return (A.Sign < 0 ? info.NegativeSign : "") + digits.Substring(0, 1) +
				(digits.Length > 1 ? info.NumberDecimalSeparator + digits.Substring(1) : "") +
				(upper ? "E" : "e") + (exponent < 0 ? info.NegativeSign : info.PositiveSign) + System.Math.Abs(exponent);
		}

		public override string ToString()
		{
			return ToString(Format.Automatic);
		}
		#endregion
	}
}
