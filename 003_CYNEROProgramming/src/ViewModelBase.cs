/*
 * Base class for view models that raises PropertyChanged only when a setter receives a value
 * different from the current one.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CYNERO.Programming
{
    public class ViewModelBase : INotifyPropertyChanged
    {
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Returns the value to store and leaves the assignment to the caller, and the event is
		/// raised before this returns.
		/// </summary>
		protected T SetProperty<T>(T oldVal, T newVal, [CallerMemberName] string MemberName = null)
		{
			if (object.Equals(oldVal, newVal)) return oldVal;

			OnPropertyChanged(MemberName);
			return newVal;
		}

		protected bool SetProperty<T>(ref T field, T newVal, [CallerMemberName] string MemberName = null)
		{
			if (object.Equals(field, newVal)) return false;

			field = newVal;

			OnPropertyChanged(MemberName);

			return true;
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged == null) return;

			PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
    }
}
