/*
 * Builds the navigation menu page. Three menu entries, each naming a page type to open, are
 * wrapped in a MasterDetailPageViewModel that becomes the binding context. The XAML list view is
 * also exposed through a public field.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CYNERO.Programming;
using System.Collections.ObjectModel;

namespace CalmeRo.Pro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        public ListView ListView;
        public MasterDetailPageViewModel MVVM;
        public ItemsPage()
        {
            InitializeComponent ();
            MVVM = new MasterDetailPageViewModel(new ObservableCollection<MasterDetailMenuItems>()
            {
                new MasterDetailMenuItems
                {
                    // All three entries use Id 0, so only Title and TargetType tell them apart.
                    Id = 0,
                    Title = "Convert",
                    TargetType = typeof(ConvertPage)
                },
                new MasterDetailMenuItems
                {
                    Id = 0,
                    Title = "About",
                    TargetType = typeof(AboutPage)
                },
                new MasterDetailMenuItems
                {
                    Id = 0,
                    Title = "Agreement",
                    TargetType = typeof(AgreePage)
                }
            });
            BindingContext = MVVM;
            // Assigned after InitializeComponent, since MenuItemsListView exists only once the
            // XAML is loaded.
            ListView = MenuItemsListView;
        }

        public void Test_Clicked()
        {
        }
    }
}
