/*
 * Keeps float and int view-model values in two dictionaries keyed by property name, each entry a
 * Holder that pairs the typed value with its text. Set and Get work on the typed value, and
 * SetString and GetString on the text. Each picks its dictionary by comparing the generic argument
 * with float or int, and any other type is ignored. Setters replace an entry only when the
 * compared value differs, then call OnPropertyChanged with the name. The typed accessors index the
 * dictionary directly, so an entry for the name must already exist.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CYNERO.Programming
{
    public class FloatIntMVVM : MVVM
    {
        protected bool Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if(typeof(T) == typeof(float))
            {
                // Example: with 2.5f stored, Set(2.5f) finds the boxed values equal and returns
                // false without notifying.
                if (object.Equals(floatV[propertyName].Val, value) == true)
                    return false;
                else
                    floatV[propertyName] = new Holder<float>(Convert.ToSingle(value));
            }
            else if (typeof(T) == typeof(int))
            {
                if (object.Equals(intV[propertyName].Val, value) == true)
                    return false;
                else
                    intV[propertyName] = new Holder<int>(Convert.ToInt32(value));
            }
            else
                return false;

            OnPropertyChanged(propertyName);

            return true;
        }
        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            if(typeof(T) == typeof(float))
            {
                // Convert.ChangeType only re-boxes here, because T is already the stored type.
                return (T)Convert.ChangeType(floatV[propertyName].Val,typeof(T));
            }
            else if( typeof(T) == typeof(int))
            {
                return (T)Convert.ChangeType(intV[propertyName].Val,typeof(T));
            }

            return default(T);
        }

        protected bool SetString<T>(string value, [CallerMemberName] string propertyName = null)
        {

            if(typeof(T) == typeof(float))
            {

                // Compares text, not numbers, so "1.0" after "1" counts as a change even though
                // both parse to the same value.
                if (object.Equals(floatV[propertyName].StrVal, value) == true)
                    return false;
                else
                    floatV[propertyName] = new Holder<float>(value);
                
            }else if(typeof(T) == typeof(int))
            {
                if (object.Equals(intV[propertyName].StrVal, value) == true)
                    return false;
                else
                    intV[propertyName] = new Holder<int>(value);
            }
            else
                return false;


            OnPropertyChanged(propertyName);

            return true;
        }
        protected string GetString<T>([CallerMemberName] string propertyName = null)
        {


            if (typeof(T) == typeof(float))
            {
                return floatV[propertyName].StrVal;
            }
            else if (typeof(T) == typeof(int))
            {
                return intV[propertyName].StrVal;
            }

            return "";
        }

        protected string GetString([CallerMemberName] string propertyName = null)
        {

            // Looks in floatV first, so a name in both dictionaries returns its float text, and a
            // name in neither returns an empty string.
            if(floatV.ContainsKey(propertyName) == false)
            {
                if (intV.ContainsKey(propertyName) == false)
                    return "";
                else
                    return intV[propertyName].ToString();
            }
            else
                return floatV[propertyName].ToString();
        }

        protected IDictionary<string, Holder<float>> floatV = new Dictionary<string, Holder<float>>();
        protected IDictionary<string, Holder<int>> intV = new Dictionary<string, Holder<int>>();

    }

    /// <summary>
    /// Pairs a value with the text it came from, so entered text can be kept next to its parsed
    /// value.
    /// </summary>
    public class Holder<T>
    {
        public string StrVal { get; set; }
        public T Val { get; set; }

        public Holder()
        {

        }


        public Holder(T val)
        {
            Val = val;
            // ToString uses the current culture, so 2.5f can become "2,5" on some systems.
            StrVal = val.ToString();
        }

        public Holder(string val)
        {
            StrVal = val;

            T p;
            // Text such as "abc" fails to parse, which leaves Val at default and blanks StrVal.
            if (TryParse(val, out p) == false)
                StrVal = "";

            Val = p;
        }

        public Holder(string strVal, T val)
        {
            StrVal = strVal;
            Val = val;
        }

        /// <summary>
        /// False only while StrVal is null, as after the parameterless constructor or a null strVal
        /// passed to the two-argument one.
        /// </summary>
        public bool IsParsable { get { return (StrVal != null); } }

        public override string ToString()
        {
            return StrVal;
        }

        public static bool TryParse(string val,out T re)
        {

            try
            {
                // Convert.ChangeType parses with the current culture, and any exception, including
                // null text for a value type, is reported as false.
                re =(T) Convert.ChangeType(val, typeof(T));
                return true;
            }
            catch (Exception)
            {
                re = default(T);
                return false;
            }
        }
    }
}
