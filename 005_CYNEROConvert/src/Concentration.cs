/*
 * Holds one concentration conversion as bindable state: the input value, the input and output
 * units, and the solute and solution constants are set through properties, and Converter writes
 * the result to OutConc. Changing either unit recomputes NeedConstant through
 * StaticConverter.ChangeNeed and raises notifications for the four Need* flags, so the shown need
 * for each constant follows the chosen pair of units. Converter removes the input unit's scale
 * factor, applies a StaticConverter formula only when the fundamental kinds differ, then applies
 * the output unit's scale factor. Nothing here calls Converter on its own, so it must be called
 * after the inputs are set.
 */
using CYNERO.Math.BigFraction;
using CYNERO.Programming;
using System;
using System.ComponentModel;

namespace CYNERO.Convert
{
	public class Concentration : MVVM
	{
		/// <summary>
		/// Value to convert, expressed in InputUnit's scale; BigReal properties stay null until
		/// assigned.
		/// </summary>
		protected BigReal _InConc;
		public BigReal InConc
		{
			get { return _InConc; }
			set { Set(ref _InConc, value); }
		}

		protected BigReal _InMwSol;
		public BigReal InMwSol
		{
			get { return _InMwSol; }
			set { Set(ref _InMwSol, value); }
		}
		
		protected BigReal _InDensSol;
		public BigReal InDensSol
		{
			get { return _InDensSol; }
			set { Set(ref _InDensSol, value); }
		}

		/// <summary>
		/// Density of the whole solution, read by formulas that cross between the solution's weight
		/// and its volume, such as w/w to w/v.
		/// </summary>
		protected BigReal _InDensAll;
		public BigReal InDensAll
		{
			get { return _InDensAll; }
			set { Set(ref _InDensAll, value); }
		}

		protected BigReal _OutConc;
		public BigReal OutConc
		{
			get { return _OutConc; }
			// Protected so that only Converter and ClearOutput write the result.
			protected set { Set(ref _OutConc, value); }
		}

		/// <summary>
		/// Read only by GetMultiplyFactor, which uses its absolute value for mEq/L, so the sign of
		/// the charge does not change the result.
		/// </summary>
		protected BigReal _InCharge;
		public BigReal InCharge
		{
			get { return _InCharge; }
			set { Set(ref _InCharge, value); }
		}

		/// <summary>
		/// Both units start as Molar, which agrees with NeedConstant's default of no constants
		/// needed.
		/// </summary>
		protected Units.Unit _InputUnit = Units.Unit.Molar;
		public Units.Unit InputUnit
		{
			get { return _InputUnit; }
			set { Set(ref _InputUnit, value); }
		}

		protected Units.Unit _OutputUnit = Units.Unit.Molar;
		public Units.Unit OutputUnit
		{
			get { return _OutputUnit; }
			set { Set(ref _OutputUnit, value); }
		}

		public Concentration()
		{
			PropertyChanged += Concentration_PropertyChanged;
		}

		/// <summary>
		/// The Need* properties have no setters, so after NeedConstant is updated their change
		/// notifications are raised here by hand; other property changes leave the mask alone.
		/// </summary>
		protected void Concentration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InputUnit" || e.PropertyName == "OutputUnit")
			{
				NeedConstant = StaticConverter.ChangeNeed(InputUnit, OutputUnit);
				OnPropertyChanged("NeedCharge");
				OnPropertyChanged("NeedDensAll");
				OnPropertyChanged("NeedDensSol");
				OnPropertyChanged("NeedMwSol");
			}
		}

		public bool NeedMwSol
		{
			get { return (NeedConstant & StaticConverter.Need.MwSol) != 0; }
		}

		public bool NeedDensSol
		{
			get { return (NeedConstant & StaticConverter.Need.DensSol) != 0; }
		}
		
		public bool NeedDensAll
		{
			get { return (NeedConstant & StaticConverter.Need.DensAll) != 0; }
		}

		public bool NeedCharge
		{
			get { return (NeedConstant & StaticConverter.Need.Charge) != 0; }
		}

		protected StaticConverter.Need NeedConstant { get; set; }

		public virtual void Converter()
		{
			// An InputUnit of zero matches no defined Unit member, so it is treated like equal
			// units and the value is copied unchanged.
			if (InputUnit == OutputUnit || InputUnit == 0)
			{
				OutConc = InConc;
				return;
			}

			// Dividing by the input factor gives the bare fundamental value: 5 % w/w becomes 0.05,
			// and 200 mEq/L at charge 2 becomes 0.1 M.
			var Tmp = InConc / StaticConverter.GetMultiplyFactor(InputUnit, InCharge);

			// Masking with Fundamental maps each unit onto its kind: mEq/L reduces to Molar, and
			// g/L and the ounce and pound units reduce to WV. When both kinds match, no formula
			// runs, so 5 % w/w to ppm w/w is just 0.05 × 1e6 = 50000.
			if ((Units.Unit.Fundamental & InputUnit) != (Units.Unit.Fundamental & OutputUnit))
				if ((Units.Unit.Fundamental & InputUnit) == Units.Unit.WW)
				{
					// Each branch passes only the constants its formula reads; the others are not
					// used. Example: 0.05 w/w with InDensAll 1.2 gives 0.06 g/ml, which the output
					// factor turns into 6 % w/v.
					if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WV)
						Tmp = StaticConverter.WWtoWV(Tmp, InDensAll);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.VV)
						Tmp = StaticConverter.WWtoVV(Tmp, InDensAll, InDensSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molar)
						Tmp = StaticConverter.WWtoM(Tmp, InDensAll, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molal)
						Tmp = StaticConverter.WWtoMl(Tmp, InMwSol);
				}
				else if ((Units.Unit.Fundamental & InputUnit) == Units.Unit.WV)
				{
					if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WW)
						Tmp = StaticConverter.WVtoWW(Tmp, InDensAll);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.VV)
						Tmp = StaticConverter.WVtoVV(Tmp, InDensSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molar)
						Tmp = StaticConverter.WVtoM(Tmp, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molal)
						Tmp = StaticConverter.WVtoMl(Tmp, InDensAll, InMwSol);
				}
				else if ((Units.Unit.Fundamental & InputUnit) == Units.Unit.VV)
				{
					if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WW)
						Tmp = StaticConverter.VVtoWW(Tmp, InDensAll, InDensSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WV)
						Tmp = StaticConverter.VVtoWV(Tmp, InDensSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molar)
						Tmp = StaticConverter.VVtoM(Tmp, InDensSol, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molal)
						Tmp = StaticConverter.VVtoMl(Tmp, InDensAll, InMwSol, InDensSol);
				}
				else if ((Units.Unit.Fundamental & InputUnit) == Units.Unit.Molal)
				{
					if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WW)
						Tmp = StaticConverter.MltoWW(Tmp, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WV)
						Tmp = StaticConverter.MltoWV(Tmp, InDensAll, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.VV)
						Tmp = StaticConverter.MltoVV(Tmp, InDensAll, InMwSol, InDensSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molar)
						Tmp = StaticConverter.MltoM(Tmp, InDensAll, InMwSol);
				}
				else if ((Units.Unit.Fundamental & InputUnit) == Units.Unit.Molar)
				{
					if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WW)
						Tmp = StaticConverter.MtoWW(Tmp, InDensAll, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.WV)
						Tmp = StaticConverter.MtoWV(Tmp, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.VV)
						Tmp = StaticConverter.MtoVV(Tmp, InDensSol, InMwSol);
					else if ((Units.Unit.Fundamental & OutputUnit) == Units.Unit.Molal)
						Tmp = StaticConverter.MtoMl(Tmp, InDensAll, InMwSol);
				}

			// For mEq/L the factor is the absolute charge x 1000, so 0.1 M at charge 2 gives 200 mEq/L.
			OutConc = Tmp * StaticConverter.GetMultiplyFactor(OutputUnit, InCharge);
		}

		/// <summary>
		/// Resets the result through the same protected setter that Converter uses.
		/// </summary>
		public virtual void ClearOutput()
		{
			OutConc = null;
		}
	}
}
