/*
 * Checks the concentration converter on one fixed solution. Convert sets the overall density, the
 * solute's molecular weight and the solute's density. It reads the input and an optional charge (1
 * when none is given), runs Converter and returns the result as an exact fraction. Also checks
 * which constants each unit pair needs and the names the units print.
 */
using System.Collections.Generic;
using CYNERO.Convert;
using CYNERO.Math.BigFraction;
using Xunit;

namespace CalmeRo.Tests
{
    public class ConvertTests
    {
        static string Convert(string input, Units.Unit from, Units.Unit to, string charge = null)
        {
            BigReal.TryParse(input, out BigReal value);
            BigReal.TryParse(charge ?? "1", out BigReal chargeValue);
            var concentration = new Concentration
            {
                InConc = value, InDensAll = new BigReal(6, 5), InMwSol = 40, InDensSol = 2,
                InputUnit = from, OutputUnit = to, InCharge = chargeValue
            };
            concentration.Converter();
            return concentration.OutConc.ToString(BigReal.Format.Fraction);
        }

        [Fact]
        public void ConvertsBetweenEveryPairOfFundamentalKinds()
        {
            // One solution seen in each kind: 1.2 g/ml, solute of molecular weight 40 and density 2,
            // a quarter of its weight: 0.3 g/ml, 0.15 v/v, 7.5 mol/L and 25/3 mol/kg of solvent.
            var same = new Dictionary<Units.Unit, string>
            {
                { Units.Unit.WW, "1/4" }, { Units.Unit.WV, "3/10" }, { Units.Unit.VV, "3/20" },
                { Units.Unit.Molar, "15/2" }, { Units.Unit.Molal, "25/3" }
            };
            // Every ordered pair, including each unit to itself, must give back the other's value
            // exactly.
            foreach (var from in same)
                foreach (var to in same)
                    Assert.Equal(to.Value, Convert(from.Value, from.Key, to.Key));
        }

        [Fact]
        public void ScaledUnitsAndCharge()
        {
            // 1 mol/L of a solute of molecular weight 40 is 40 g/L.
            Assert.Equal("40", Convert("1", Units.Unit.Molar, Units.Unit.gL));
            // 25 %W/W is 1/4 × 6/5 = 0.3 g/ml, which is 300000 in millionths.
            Assert.Equal("300000", Convert("25", Units.Unit.percent | Units.Unit.WW, Units.Unit.ppm | Units.Unit.WV));
            // One ounce per cubic inch in g/ml is 28.349523125 / 16.387064, reduced to lowest
            // terms.
            Assert.Equal("226796185/131096512", Convert("1", Units.Unit.oz_cuin, Units.Unit.WV));
            // 0.1 M of a charge of -2 is 0.2 eq/L = 200 meq/L, so only the size of the charge
            // counts.
            Assert.Equal("200", Convert("0.1", Units.Unit.Molar, Units.Unit.MeqL, "-2"));
            // 300 meq/L is 0.3 eq/L, and over a charge of 3 it gives 0.1 M.
            Assert.Equal("1/10", Convert("300", Units.Unit.MeqL, Units.Unit.Molar, "3"));
        }

        [Fact]
        public void MolarToGramsPerLitre()
        {
            var concentration = new Concentration { InConc = 1, InMwSol = BigReal.One * 5844 / 100, InputUnit = Units.Unit.Molar, OutputUnit = Units.Unit.gL };
            // Molar to g/L needs the molecular weight and nothing else.
            Assert.True(concentration.NeedMwSol);
            concentration.Converter();
            Assert.Equal("58.44", concentration.OutConc.ToString(BigReal.Format.Decimal));
        }

        [Fact]
        public void ChangeNeedNamesTheConstantsOfAPair()
        {
            Assert.Equal(StaticConverter.Need.MwSol, StaticConverter.ChangeNeed(Units.Unit.Molar, Units.Unit.gL));
            Assert.Equal(StaticConverter.Need.MwSol | StaticConverter.Need.DensSol | StaticConverter.Need.DensAll,
                StaticConverter.ChangeNeed(Units.Unit.VV, Units.Unit.Molal));
            Assert.Equal(StaticConverter.Need.Charge, StaticConverter.ChangeNeed(Units.Unit.MeqL, Units.Unit.Molar));
            // Two scalings of the same W/W kind need no constants.
            Assert.Equal(StaticConverter.Need.None, StaticConverter.ChangeNeed(Units.Unit.percent | Units.Unit.WW, Units.Unit.ppm | Units.Unit.WW));
            // W/W to W/V needs only the overall density, as in the 1/4 to 3/10 case above.
            Assert.Equal(StaticConverter.Need.DensAll, StaticConverter.ChangeNeed(Units.Unit.WW, Units.Unit.WV));
        }

        [Fact]
        public void UnitNames()
        {
            Assert.Equal("M (Molar): Mol/L, mole of solute per liter of solution", new Units(Units.Unit.Molar).LongName);
            Assert.Equal("lb/ft³: pound/cu.ft., pound of solute per cubic foot of solution", new Units(Units.Unit.lb_cuft).LongName);
            Assert.Equal("ppm of g/cm³", new Units(Units.Unit.ppm | Units.Unit.WV).ABBR);
            Assert.Equal("%W/W", new Units(Units.Unit.percent | Units.Unit.WW).ToString());
        }
    }
}
