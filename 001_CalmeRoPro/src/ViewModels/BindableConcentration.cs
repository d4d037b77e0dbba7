/*
 * Wraps the Concentration converter as a bindable view model: UI strings and picker indexes are
 * held here, and a conversion parses them into the base class's numeric inputs. The class's own
 * PropertyChanged handler catches picker index changes, clamps them and copies the chosen unit ID
 * into InputUnit or OutputUnit. Converter raises IsProcessing and runs RunConversion on a
 * background task. That task parses only the inputs the base class flags as needed, then either
 * runs the base conversion and formats OutConc or writes a message naming every field that failed,
 * and finally clears IsProcessing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using CYNERO.Convert;
using CYNERO.Math.BigFraction;

namespace CalmeRo.Pro.ViewModels
{
    public class BindableConcentration : Concentration
    {
        protected bool _IsProcessing;
        protected string _InputConc;
        protected string _InputDensAll;
        protected string _InputMwSol;
        protected string _InputDensSol;
        protected string _InputCharge;
        protected string _OutputConc;
        /// <summary>
        /// Labels of inputs that failed to parse in the latest run, recreated at the start of each
        /// RunConversion.
        /// </summary>
        protected List<string> ParseError;
        protected int _OutputFormat;
        protected int _PickerInputUnit;
        protected int _PickerOutputUnit;

        public string InputConc
        {
            get { return _InputConc; }
            set { Set(ref _InputConc, value, "InputConc"); }
        }

        public string OutputConc
        {
            get { return _OutputConc; }
            set { Set(ref _OutputConc, value, "OutputConc"); }
        }

        public int OutputFormat
        {
            get { return _OutputFormat; }
            set { Set(ref _OutputFormat, value, "OutputFormat"); }
        }

        /// <summary>
        /// Shared format table; OutputFormat is an index into it.
        /// </summary>
        public FormatList[] ListFormat
        {
            get { return BigRealStatic.ListFormat; }
        }

        public Units[] UnitList { get; protected set; }

        public string InputDensAll
        {
            get { return _InputDensAll; }
            set { Set(ref _InputDensAll, value, "InputDensAll"); }
        }

        public string InputMwSol
        {
            get { return _InputMwSol; }
            set { Set(ref _InputMwSol, value, "InputMwSol"); }
        }

        public string InputDensSol
        {
            get { return _InputDensSol; }
            set { Set(ref _InputDensSol, value, "InputDensSol"); }
        }

        public string InputCharge
        {
            get { return _InputCharge; }
            set { Set(ref _InputCharge, value, "InputCharge"); }
        }

        public bool IsProcessing
        {
            get { return _IsProcessing; }
            set { Set(ref _IsProcessing, value, "IsProcessing"); }
        }

        /// <summary>
        /// Inverse of IsProcessing; its change notification is raised from the PropertyChanged
        /// handler when IsProcessing changes.
        /// </summary>
        public bool IsOutputVisible
        {
            get { return !IsProcessing; }
        }

        public int PickerInputUnit
        {
            get { return _PickerInputUnit; }
            set { Set(ref _PickerInputUnit, value, "PickerInputUnit"); }
        }

        public int PickerOutputUnit
        {
            get { return _PickerOutputUnit; }
            set { Set(ref _PickerOutputUnit, value, "PickerOutputUnit"); }
        }

        public string LabelInputUnit
        {
            get
            {
                // Out-of-range indexes fall back to the first unit, e.g. a picker reporting -1 for
                // no selection shows UnitList[0].ABBR.
                if (UnitList != null)
                    return UnitList[PickerInputUnit >= UnitList.Length || PickerInputUnit < 0 ? 0 : PickerInputUnit].ABBR;
                return "";
            }
        }

        public string ConvertDetail
        {
            get
            {
                // The picker indexes are ints, so the null checks always pass and only a null
                // UnitList yields an empty string.
                if (!Equals(PickerInputUnit, null) && !Equals(PickerOutputUnit, null) && UnitList != null)
                {
                    return "Convert from " + UnitList[PickerInputUnit >= UnitList.Length || PickerInputUnit < 0 ? 0 : PickerInputUnit].LongName
                        + " to " + UnitList[PickerOutputUnit >= UnitList.Length || PickerOutputUnit < 0 ? 0 : PickerOutputUnit].LongName;
                }
                return "";
            }
        }

        public BindableConcentration(bool IsPaidVersion = false)
        {
            // The paid flag selects which unit table both pickers index into.
            UnitList = IsPaidVersion ? StaticConverter.ExtensiveUnit : StaticConverter.StandardUnits;
            // Subscribed before ClearOutput so the handler is in place for every later property
            // change.
            PropertyChanged += BindableConcentration_PropertyChanged;
            ClearOutput();
        }

        private void BindableConcentration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PickerInputUnit")
            {
                // Resets an out-of-range index to 0 before it is used to index UnitList.
                if (PickerInputUnit < 0 || PickerInputUnit >= UnitList.Length)
                    PickerInputUnit = 0;
                // Translates the picker position into the unit ID the base conversion uses, then
                // refreshes the labels that depend on it.
                InputUnit = UnitList[PickerInputUnit].ID;
                OnPropertyChanged("LabelInputUnit");
                OnPropertyChanged("ConvertDetail");
            }
            if (e.PropertyName == "PickerOutputUnit")
            {
                if (PickerOutputUnit < 0 || PickerOutputUnit >= UnitList.Length)
                    PickerOutputUnit = 0;
                OutputUnit = UnitList[PickerOutputUnit].ID;
                OnPropertyChanged("ConvertDetail");
            }
            if (e.PropertyName == "IsProcessing")
            {
                OnPropertyChanged("IsOutputVisible");
            }
        }

        public override void Converter()
        {
            IsProcessing = true;
            // Not awaited: the call returns at once, and RunConversion clears IsProcessing when it
            // ends.
            Task.Run(() => RunConversion());
        }

        public override void ClearOutput()
        {
            base.ClearOutput();
            OutputConc = "Click \"Analyze\" to show the result";
        }

        private void RunConversion()
        {
            BigReal value = BigReal.Zero;
            ParseError = new List<string>();

            // A failed parse records a label and leaves the previous InConc in place.
            if (BigReal.TryParse(InputConc, out value))
                InConc = value;
            else
                ParseError.Add("the concentration");

            // Optional inputs are parsed only when the base class reports that the current units
            // need them, so unused fields may hold any text.
            if (NeedCharge)
            {
                if (BigReal.TryParse(InputCharge, out value))
                    InCharge = value;
                else
                    ParseError.Add("the charge of the solute");
            }
            if (NeedDensAll)
            {
                if (BigReal.TryParse(InputDensAll, out value))
                    InDensAll = value;
                else
                    ParseError.Add("the density of the solution");
            }
            if (NeedDensSol)
            {
                if (BigReal.TryParse(InputDensSol, out value))
                    InDensSol = value;
                else
                    ParseError.Add("the density of the solute");
            }
            if (NeedMwSol)
            {
                if (BigReal.TryParse(InputMwSol, out value))
                    InMwSol = value;
                else
                    ParseError.Add("the molecular weight of the solute");
            }

            // With no parse errors the base conversion fills OutConc, formatted with the selected
            // format, or with index 0 when OutputFormat is out of range.
            if (ParseError.Count <= 0)
            {
                base.Converter();
                OutputConc = OutConc.ToString(ListFormat[OutputFormat >= ListFormat.Length || OutputFormat < 0 ? 0 : OutputFormat].Format);
            }
            else
            {
                // Labels are joined in check order, e.g. a bad concentration and charge give
                // "Please fill in the concentration, the charge of the solute with ...".
                OutputConc = "Please fill in " + string.Join(", ", ParseError) + " with the correct numeric form. For more detail, please read the About page.";
                OutConc = BigReal.NaN;
            }
            IsProcessing = false;
        }
    }
}
