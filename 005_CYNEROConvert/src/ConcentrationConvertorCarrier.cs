using CYNERO.Math.BigFraction;
using System;

namespace CYNERO.Convert
{
	/// <summary>
	/// Carries a conversion delegate with the flags for the inputs it reads.
	/// </summary>
	public class ConcentrationConvertorCarrier
	{
		public Func<BigReal/*InputConcentration*/, BigReal/*Density_all*/, BigReal/*Molecular_wight_solute*/, BigReal/*Density_solute*/, BigReal/*Ion_concentration*/, BigReal> Converter;

		/// <summary>
		/// specified which data member are needed to be input for coverted the unit
		/// </summary>
		public byte NeedInput;

		/// <summary>
		/// The bits follow the order of the delegate's parameters after the concentration.
		/// </summary>
		[Flags]
		public enum Input : int
		{
			D_all = 1,
			Mw_sol = 2,
			D_sol = 4,
			Ion_sol = 8
		}
	}
}
