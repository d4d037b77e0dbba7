/*
 * Persists a few user preferences through the cross-platform settings store and keeps two
 * timestamps beside them. Typed Get/Set overload pairs for bool, int and DateTime do all access. A
 * Get may stamp the in-memory LastedRecall with the current UTC time, and a Set that changes a
 * value may stamp the persisted LastedUpdate. Set always reads through Get first, so writes
 * refresh LastedRecall too, and IsUpdated compares the two stamps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace CalmeRo.Pro.Models
{
    public class SaveSettings
    {
        /// <summary>
        /// Key names in the settings store; the public properties pass them explicitly rather than
        /// relying on CallerMemberName.
        /// </summary>
        public const string LastedUpdateName = "lastedUpdate";
        public const string HideAgreePageName = "hideAgree";
        public const string LastInputUnitName = "inUnit";
        public const string LastOutputUnitName = "outUnit";
        public const string OutputFormatName = "outFormat";

        private static ISettings App
        {
            get { return CrossSettings.Current; }
        }

        public static void Clear()
        {
            // Removes every stored key, including the persisted update stamp; LastedRecall lives
            // only in this instance and keeps its value.
            App.Clear(null);
        }

        private bool Get([CallerMemberName] string name = null, bool defaultValue = false, bool setRecallTime = true)
        {
            if (setRecallTime)
                LastedRecall = DateTime.UtcNow;
            return App.GetValueOrDefault(name, defaultValue, null);
        }

        private void Set(string name, bool value, bool defaultValue = false, bool setUpdatedTime = true)
        {
            // Skips the write and the update stamp when the stored value already matches; the
            // comparison read still stamps LastedRecall.
            if (EqualityComparer<bool>.Default.Equals(value, Get(name, defaultValue, true)))
                return;

            // False is stored by deleting the key, so a later read falls back to the caller's
            // default.
            if (value.Equals(false))
                Remove(name);
            else
                App.AddOrUpdateValue(name, value, null);

            if (setUpdatedTime)
                LastedUpdate = DateTime.UtcNow;
        }

        private int Get([CallerMemberName] string name = null, int defaultValue = 0, bool setRecallTime = true)
        {
            if (setRecallTime)
                LastedRecall = DateTime.UtcNow;
            return App.GetValueOrDefault(name, defaultValue, null);
        }

        private void Set(string name, int value, int defaultValue = 0, bool setUpdatedTime = true)
        {
            if (EqualityComparer<int>.Default.Equals(value, Get(name, defaultValue, true)))
                return;

            if (value.Equals(false))
                Remove(name);
            else
                App.AddOrUpdateValue(name, value, null);

            if (setUpdatedTime)
                LastedUpdate = DateTime.UtcNow;
        }

        private DateTime Get([CallerMemberName] string name = null, DateTime defaultValue = default(DateTime), bool setRecallTime = true)
        {
            if (setRecallTime)
                LastedRecall = DateTime.UtcNow;
            return App.GetValueOrDefault(name, defaultValue, null);
        }

        private void Set(string name, DateTime value, DateTime defaultValue = default(DateTime), bool setUpdatedTime = true)
        {
            if (value == Get(name, defaultValue, true))
                return;

            // A default DateTime deletes the key, so reading LastedUpdate afterwards yields
            // DateTime.MinValue.
            if (value.Equals(default(DateTime)))
                Remove(name);
            else
                App.AddOrUpdateValue(name, value, null);

            if (setUpdatedTime)
                LastedUpdate = DateTime.UtcNow;
        }

        public void Remove(string name)
        {
            App.Remove(name, null);
        }

        public bool IsUpdated()
        {
            // True when LastedRecall is later than the persisted LastedUpdate, e.g. an update
            // stamped at 10:00 and a read at 10:05 give true, while a fresh instance before any
            // read, with both stamps at MinValue, gives false.
            return LastedUpdate < LastedRecall;
        }

        public DateTime LastedUpdate
        {
            // Read without stamping LastedRecall, and written with setUpdatedTime off so changing
            // it does not recurse into itself.
            get { return Get(LastedUpdateName, DateTime.MinValue, false); }
            private set { Set(LastedUpdateName, value, DateTime.MinValue, false); }
        }

        public bool HideAgreePage
        {
            get { return Get(HideAgreePageName, false, true); }
            set { Set(HideAgreePageName, value, false, true); }
        }

        public int LastInputUnit
        {
            get { return Get(LastInputUnitName, 0, true); }
            set { Set(LastInputUnitName, value, 0, true); }
        }

        public int LastOutputUnit
        {
            get { return Get(LastOutputUnitName, 0, true); }
            set { Set(LastOutputUnitName, value, 0, true); }
        }

        public int OutputFormat
        {
            get { return Get(OutputFormatName, 0, true); }
            set { Set(OutputFormatName, value, 0, true); }
        }

        /// <summary>
        /// In-memory only and reset to MinValue for each new instance, unlike LastedUpdate, which
        /// is kept in the settings store.
        /// </summary>
        public DateTime LastedRecall { get; set; } = DateTime.MinValue;
    }
}
