using System.Runtime.CompilerServices;

namespace CYNERO.Programming
{
    /// <summary>
    /// View-model base of the library; Set is the overridable form of SetProperty.
    /// </summary>
    public class MVVM : ViewModelBase
    {
        protected virtual bool Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref storage, value, propertyName);
        }
    }
}
