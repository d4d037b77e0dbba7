/*
 * Adds nullable-value setters to the MVVM base. After a Nullable field changes, a second
 * OnPropertyChanged goes out for a companion name, which by default is PrefixString followed by
 * the property name. Parse turns an arbitrary object into such a value and passes null on when
 * conversion fails.
 */
using System;
using System.Runtime.CompilerServices;

namespace CYNERO.Programming
{
    public class NullableMVVM : MVVM
    {

        protected string prefix;
        public string PrefixString
        {
            set
            {
                this.Set<string>(ref prefix,value);
            }

            get
            {
                return prefix;
            }
        }

        protected override bool Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return base.SetProperty<T>(ref storage, value, propertyName);
        }

        protected bool Set<T>(ref Nullable<T> storage, Nullable<T> value, string stringPropertyName = null, [CallerMemberName] string propertyName = null) where T : struct
        {
            if (SetProperty<Nullable<T>>(ref storage, value, propertyName) == false)
                return false;
            else
            {
                // Example: PrefixString "Str" and property "Width" notify "StrWidth"; a null
                // prefix adds nothing.
                OnPropertyChanged(stringPropertyName ?? PrefixString + propertyName);
                return true;
            }
        }

        protected bool Parse<T>(ref Nullable<T> storage, object value, string propertyName = null, [CallerMemberName] string stringPropertyName = null) where T : struct
        {
            Nullable<T> tmp = new Nullable<T>();

            try
            {
                if ((object.Equals(value, null) == false) && value != null)
                    tmp = (Nullable<T>)Convert.ChangeType(value, typeof(T));

            }
            catch { }

            // With no propertyName given, the prefix is stripped from the caller's name, so
            // "StrWidth" becomes "Width"; this path needs PrefixString to be non-null.
            return Set<T>(ref storage, tmp, stringPropertyName, propertyName ?? (stringPropertyName.StartsWith(PrefixString)? stringPropertyName.Substring(this.PrefixString.Length) : stringPropertyName ));
        }

        /// <summary>
        /// Writes storage only after a successful conversion and raises no notification; a null
        /// value leaves storage as it was yet returns true.
        /// </summary>
        protected bool ParseOnly<T>(ref T storage, object value)
        {

            try
            {
                if ((object.Equals(value, null) == false) && value != null)
                    storage = (T)Convert.ChangeType(value, typeof(T));

            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
