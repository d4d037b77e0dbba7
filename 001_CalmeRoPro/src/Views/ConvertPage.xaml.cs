/*
 * Xamarin.Forms page that runs a concentration conversion through a BindableConcentration object.
 * On construction, that object is seeded with the last input unit, output unit and output format
 * stored in SaveSettings. Pressing submit runs the conversion and writes those three values back,
 * so the next construction restores them. The other handlers copy the output to the clipboard,
 * swap the two units, load sample inputs, or move the output into the input.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalmeRo.Pro.ViewModels;
using CYNERO.Programming;
using CalmeRo.Pro.Models;

namespace CalmeRo.Pro.Views
{
    [  XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConvertPage : ContentPage
    {
        protected BindableConcentration Concentration;
        protected SaveSettings settings;
        public ConvertPage()
        {
            settings = new SaveSettings();
            // The cast requires the IsPaidVersion application resource to hold a bool.
            Concentration = new BindableConcentration((bool)(Application.Current.Resources["IsPaidVersion"]))
            {
                PickerInputUnit = settings.LastInputUnit,
                PickerOutputUnit = settings.LastOutputUnit,
                OutputFormat = settings.OutputFormat
            };
            InitializeComponent();
            // Only the banner area gets this binding context, and the assignment must follow
            // InitializeComponent because that call creates BannerArea.
            BannerArea.BindingContext = Concentration;
        }
        protected virtual void Submit_Clicked(object sender, EventArgs e)
        {
            Concentration.Converter();
            // Units and format are persisted only here, after a conversion, so a swap or sample
            // load is not saved until submit.
            settings.LastInputUnit = Concentration.PickerInputUnit;
            settings.LastOutputUnit = Concentration.PickerOutputUnit;
            settings.OutputFormat = Concentration.OutputFormat;
        }
        protected void Copy_Clicked(object sender, EventArgs e) =>
            DependencyService.Get<IClipboard>().Copy(Concentration.OutputConc, Title);
        protected void Test_Tapped(object sender, EventArgs e)
        {
            Concentration.InputConc = "22/7";
            Concentration.InputDensAll = "1 1/20";
            Concentration.InputDensSol = "3.1[4]e+01";
            Concentration.InputMwSol = "1.805e+2";
            Concentration.PickerInputUnit = 1;
            Concentration.PickerOutputUnit = 6;
            Concentration.OutputFormat = 1;
        }
        protected void Swap_Clicked(object sender, EventArgs e)
        {
            int u = Concentration.PickerOutputUnit;
            Concentration.PickerOutputUnit = Concentration.PickerInputUnit;
            Concentration.PickerInputUnit = u;
        }
        protected void SetInput_Clicked(object sender, EventArgs e)
        {
            // The comparison with false is true only when OutConc is non-null and not NaN; a null
            // or NaN result puts "0" into the input instead.
            Concentration.InputConc = (Concentration.OutConc?.IsNan == false) ? 
                Concentration.OutputConc : "0";
            Concentration.ClearOutput();
        }
    }
}
