/*
 * Declares a clipboard copy contract and a delegate carrying nanosecond ticks.
 */
using System;
using Xamarin.Forms;

namespace CYNERO.Programming
{
    public interface IClipboard { void Copy(string text, string title); }
    public delegate void TickEvent(object sender, Int64 Nanosecond);
}
