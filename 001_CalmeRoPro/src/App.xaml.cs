/*
 * Starts the Xamarin.Forms app and opens the main page if a saved setting says to hide the
 * agreement page, otherwise the agreement page.
 */
namespace CalmeRo.Pro
{
	using CalmeRo.Pro.Views;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Models;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : Application
	{
		public App()
		{
			InitializeComponent();

			// Each start page sits inside a NavigationPage so it can push further pages.
			MainPage = new SaveSettings().HideAgreePage ? 
				(Page)new NavigationPage(new MainPage()) : new NavigationPage(new AgreePage());
		}

		protected override void OnStart()
		{
		}

		protected override void OnSleep()
		{
		}

		protected override void OnResume()
		{
		}
	}
}
