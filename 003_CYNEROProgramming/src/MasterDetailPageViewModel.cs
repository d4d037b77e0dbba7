using System.Collections.ObjectModel;

namespace CYNERO.Programming
{
    /// <summary>
    /// Binding source of a side menu: the entries that its list shows.
    /// </summary>
    public class MasterDetailPageViewModel : MVVM
    {
        protected ObservableCollection<MasterDetailMenuItems> _MenuItems;
        public ObservableCollection<MasterDetailMenuItems> MenuItems
        {
            get { return _MenuItems; }
            set { Set(ref _MenuItems, value); }
        }

        public MasterDetailPageViewModel(ObservableCollection<MasterDetailMenuItems> menuItems)
        {
            MenuItems = menuItems;
        }
    }
}
