using CYNERO.Math.BigFraction;
using System;

namespace CYNERO.Convert
{
	/// <summary>
	/// Helpers that work on bare fractions: g/ml for WV, mol/L for Molar, mol/kg of solvent for
	/// Molal. Unit scale factors are applied separately through GetMultiplyFactor.
	/// </summary>
	public class StaticConverter
	{
		/// <summary>
		/// Which constant is needed for given conversion
		/// </summary>
		/// <param name="InputUnit">Input unit</param>
		/// <param name="OutputUnit">Output unit</param>
		/// <returns>Needed constant(s)</returns>
		public static Need ChangeNeed(Units.Unit InputUnit, Units.Unit OutputUnit)
		{
			// Values above 7 carry scale bits. The result is the need of the fundamental kinds
			// plus Charge when exactly one side is mEq/L.
			if ((byte)InputUnit > 7 || (byte)OutputUnit > 7)
				return ChangeNeed(InputUnit & Units.Unit.Fundamental, OutputUnit & Units.Unit.Fundamental) |
					(InputUnit == Units.Unit.MeqL ^ OutputUnit == Units.Unit.MeqL ? Need.Charge : Need.None);

			if (InputUnit == OutputUnit)
				return Need.None;

			// The needs are symmetric, so the pair is put in descending byte order and only half
			// of the table below is written out.
			if ((byte)InputUnit < (byte)OutputUnit)
				return ChangeNeed(OutputUnit, InputUnit);

			if (InputUnit == Units.Unit.Molal)
			{
				if (OutputUnit == Units.Unit.VV)
					return Need.MwSol | Need.DensSol | Need.DensAll;
				else if (OutputUnit == Units.Unit.WW)
					return Need.MwSol;
				// Molal paired with Molar or WV.
				return Need.MwSol | Need.DensAll;
			}
			else if (InputUnit == Units.Unit.VV)
			{
				if (OutputUnit == Units.Unit.Molar)
					return Need.MwSol | Need.DensSol;
				else if (OutputUnit == Units.Unit.WV)
					return Need.DensSol;
				else if (OutputUnit == Units.Unit.WW)
					return Need.DensSol | Need.DensAll;
			}
			else if (InputUnit == Units.Unit.Molar)
			{
				if (OutputUnit == Units.Unit.WW)
					return Need.MwSol | Need.DensAll;
				else if (OutputUnit == Units.Unit.WV)
					return Need.MwSol;
			}
			else if (InputUnit == Units.Unit.WV && OutputUnit == Units.Unit.WW)
				return Need.DensAll;

			// This covers same-kind pairs and pairs with no branch above.
			return Need.None;
		}

		/// <summary>
		/// A new array is built on every read, so callers may change the result freely.
		/// </summary>
		public static Units[] StandardUnits
		{
			get
			{
				return new Units[] {
					new Units(Units.Unit.Molar),
					new Units(Units.Unit.Molal),
					new Units(Units.Unit.percent | Units.Unit.WW),
					new Units(Units.Unit.percent | Units.Unit.WV),
					new Units(Units.Unit.percent | Units.Unit.VV),
					new Units(Units.Unit.oz_cuin),
					new Units(Units.Unit.oz_UKfloz),
					new Units(Units.Unit.oz_USfloz)
				};
			}
		}

		public static Units[] ExtensiveUnit
		{
			get
			{
				return new Units[] {
					new Units(Units.Unit.Molar),
					new Units(Units.Unit.Molal),
					new Units(Units.Unit.MeqL),
					new Units(Units.Unit.gL),
					new Units(Units.Unit.percent | Units.Unit.WW),
					new Units(Units.Unit.percent | Units.Unit.WV),
					new Units(Units.Unit.percent | Units.Unit.VV),
					new Units(Units.Unit.WW),
					new Units(Units.Unit.WV),
					new Units(Units.Unit.VV),
					new Units(Units.Unit.oz_cuin),
					new Units(Units.Unit.oz_UKfloz),
					new Units(Units.Unit.oz_USfloz),
					new Units(Units.Unit.lb_cuft),
					new Units(Units.Unit.lb_UKgal),
					new Units(Units.Unit.lb_USgal),
					new Units(Units.Unit.ppm | Units.Unit.WW),
					new Units(Units.Unit.ppm | Units.Unit.WV),
					new Units(Units.Unit.ppm | Units.Unit.VV),
					new Units(Units.Unit.ppb | Units.Unit.WW),
					new Units(Units.Unit.ppb | Units.Unit.WV),
					new Units(Units.Unit.ppb | Units.Unit.VV),
					new Units(Units.Unit.ppt | Units.Unit.WW),
					new Units(Units.Unit.ppt | Units.Unit.WV),
					new Units(Units.Unit.ppt | Units.Unit.VV)
				};
			}
		}

		#region constant

		/// <summary>
		/// One pound as an exact fraction of grams (45359237/100000). The ounce below is exactly a
		/// sixteenth of it.
		/// </summary>
		public static readonly BigReal lb = new BigReal(45359237, 100000);
		public static readonly BigReal oz = lb / 16;
		/// <summary>
		/// Returns how many output units equal one bare unit. Volumes are in ml, so 1 g/ml is 1000
		/// g/L.
		/// </summary>
		public static BigReal GetMultiplyFactor(Units.Unit unit, BigReal charge = null)
		{
			// A milliequivalent is a thousandth of an equivalent: the factor is |charge| x 1000,
			// or 1000 with no charge given.
			if (unit == Units.Unit.MeqL)
				return (charge != null ? BigReal.Abs(charge) : BigReal.One) * 1000;
			else if (unit == Units.Unit.gL)
				return (BigReal)1000d;
			else if (unit == Units.Unit.oz_cuin)
				return (new BigReal(254, 100) ^ 3) / oz;
			else if (unit == Units.Unit.oz_UKfloz)
				return new BigReal(284130625, 10000000) / oz;
			else if (unit == Units.Unit.oz_USfloz)
				return new BigReal(295735295625, 10000000000) / oz;
			else if (unit == Units.Unit.lb_cuft)
				return (new BigReal(3048, 100) ^ 3) / lb;
			else if (unit == Units.Unit.lb_UKgal)
				return new BigReal(454609, 100) / lb;
			else if (unit == Units.Unit.lb_USgal)
				return new BigReal(3785411784, 1000000) / lb;
			else if ((unit & Units.Unit.Derivative) == Units.Unit.percent)
				return 100;
			else if ((unit & Units.Unit.Derivative) == Units.Unit.ppm)
				return (BigReal)1e+6;
			else if ((unit & Units.Unit.Derivative) == Units.Unit.ppb)
				return (BigReal)1e+9;
			else if ((unit & Units.Unit.Derivative) == Units.Unit.ppt)
				return (BigReal)1e+12;
			else
				return 1;
		}
		#endregion

		#region equation
		/// <summary>
		/// Convert WW (w/w) to WV (g/ml)
		/// </summary>
		/// <param name="WW">w/w</param>
		/// <param name="D_all">density of total</param>
		/// <returns>g/ml</returns>
		public static BigReal WWtoWV(BigReal WW, BigReal D_all)
		{
			return WW.Multiply(D_all);
		}
		/// <summary>
		/// Convert WV (g/ml) to WW (w/w)
		/// </summary>
		/// <param name="WV">g/ml</param>
		/// <param name="D_all">density of total</param>
		/// <returns>w/w</returns>
		public static BigReal WVtoWW(BigReal WV, BigReal D_all)
		{
			return WV.Divide(D_all);
		}

		/// <summary>
		/// Convert VV (v/v) to WV (g/ml)
		/// </summary>
		/// <param name="VV">v/v</param>
		/// <param name="D_sol">density of solute</param>
		/// <returns>g/ml</returns>
		public static BigReal VVtoWV(BigReal VV, BigReal D_sol)
		{
			return VV.Multiply(D_sol);
		}
		/// <summary>
		/// Convert WV (g/ml) to VV (v/v)
		/// </summary>
		/// <param name="WV">g/ml</param>
		/// <param name="D_sol">density of solute</param>
		/// <returns>v/v</returns>
		public static BigReal WVtoVV(BigReal WV, BigReal D_sol)
		{
			return WV.Divide(D_sol);
		}

		/// <summary>
		/// Convert WW (w/w) to VV (v/v)
		/// </summary>
		/// <param name="WW">w/w</param>
		/// <param name="D_all">density of total</param>
		/// <param name="D_sol">density of solute</param>
		/// <returns>v/v</returns>
		public static BigReal WWtoVV(BigReal WW, BigReal D_all, BigReal D_sol)
		{
			return WW.Multiply(D_all).Divide(D_sol);
		}
		/// <summary>
		/// Convert VV (v/v) to WW (w/w)
		/// </summary>
		/// <param name="VV">v/v</param>
		/// <param name="D_all">density of total</param>
		/// <param name="D_sol">density of solute</param>
		/// <returns>w/w</returns>
		public static BigReal VVtoWW(BigReal VV, BigReal D_all, BigReal D_sol)
		{
			return VV.Multiply(D_sol).Divide(D_all);
		}

		/// <summary>
		/// Convert WV (g/ml) to M (mol/L)
		/// </summary>
		/// <param name="WV">g/ml</param>
		/// <param name="Mw_sol">molecular weight of solute</param>
		/// <returns>mol/L</returns>
		public static BigReal WVtoM(BigReal WV, BigReal Mw_sol)
		{
			return WV.Multiply(1000).Divide(Mw_sol);
		}
		/// <summary>
		/// Convert M (mol/L) to WV (g/ml)
		/// </summary>
		/// <param name="M">mol/L</param>
		/// <param name="Mw_sol">molecular weight of solute</param>
		/// <returns>g/ml</returns>
		public static BigReal MtoWV(BigReal M, BigReal Mw_sol)
		{
			return M.Multiply(Mw_sol).Divide(1000);
		}

		/// <summary>
		/// Molarity per ml of solution is M/1000, and solvent mass per ml is D_all - M·Mw/1000. So
		/// m = 1 / (D_all/M - Mw/1000). Example: M=1, D_all=1.04, Mw=40 gives 1/1.0 = 1 mol/kg.
		/// </summary>
		public static BigReal MtoMl(BigReal M, BigReal D_all, BigReal Mw_sol)
		{
			return D_all.Divide(M).Subtract(Mw_sol.Divide(1000)).Invert(true);
		}

		/// <summary>
		/// Inverse of MtoMl: M = D_all / (Mw/1000 + 1/m).
		/// </summary>
		public static BigReal MltoM(BigReal m, BigReal D_all, BigReal Mw_sol)
		{
			return D_all.Divide(Mw_sol.Divide(1000).Add(m.Invert(true)));
		}

		public static BigReal WWtoM(BigReal WW, BigReal D_all, BigReal Mw_sol)
		{
			return D_all.Multiply(WW).Multiply(1000).Divide(Mw_sol);
		}

		public static BigReal MtoWW(BigReal M, BigReal D_all, BigReal Mw_sol)
		{
			return M.Multiply(Mw_sol).Divide(1000).Divide(D_all);
		}

		public static BigReal VVtoM(BigReal VV, BigReal D_sol, BigReal Mw_sol)
		{
			return D_sol.Multiply(VV).Multiply(1000).Divide(Mw_sol);
		}

		public static BigReal MtoVV(BigReal M, BigReal D_sol, BigReal Mw_sol)
		{
			return M.Multiply(Mw_sol).Divide(1000).Divide(D_sol);
		}
		/// <summary>
		/// Convert WV (g/ml) to m (mol/Kg)
		/// </summary>
		/// <param name="WV">g/ml</param>
		/// <param name="D_all">density of total</param>
		/// <param name="Mw_sol">molecular weight of solute</param>
		/// <returns>mol/Kg</returns>
		public static BigReal WVtoMl(BigReal WV, BigReal D_all, BigReal Mw_sol)
		{
			// The solvent-to-solute mass ratio is D_all/WV - 1, and m = 1000 / (ratio × Mw).
			return 1000 / ((D_all / WV - 1) * Mw_sol);
		}
		/// <summary>
		/// Convert m (mol/Kg) to WV (g/ml)
		/// </summary>
		/// <param name="m">mol/Kg</param>
		/// <param name="D_all">density of total</param>
		/// <param name="Mw_sol">molecular weight of solute</param>
		/// <returns>g/ml</returns>
		public static BigReal MltoWV(BigReal m, BigReal D_all, BigReal Mw_sol)
		{
			return D_all / (1000 / (Mw_sol * m) + 1);
		}

		public static BigReal WWtoMl(BigReal WW, BigReal Mw_sol)
		{
			// The solvent-to-solute mass ratio is 1/WW - 1. Example: WW=0.5, Mw=100 gives 1000/100
			// = 10 mol/kg.
			return 1000 / (Mw_sol * (WW.Invert(true) - 1));
		}

		public static BigReal MltoWW(BigReal m, BigReal Mw_sol)
		{
			return (1 + 1000 / (m * Mw_sol)).Invert(true);
		}

		public static BigReal VVtoMl(BigReal VV, BigReal D_all, BigReal Mw_sol, BigReal D_sol)
		{
			return 1000 / (Mw_sol * (D_all / (VV * D_sol) - 1));
		}

		public static BigReal MltoVV(BigReal m, BigReal D_all, BigReal Mw_sol, BigReal D_sol)
		{
			return D_all / (D_sol * (1000 / (Mw_sol * m) + 1));
		}
		#endregion

		/// <summary>
		/// The values are bit flags combined with |. Their numbers are not tied to Units.Unit.
		/// </summary>
		[Flags]
		public enum Need : byte
		{
			None = 0,
			MwSol = 2,
			DensSol = 4,
			DensAll = 1,
			Charge = 8
		}
	}
}
