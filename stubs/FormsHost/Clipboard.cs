// Stand-in for the device's clipboard, which the Android head registers as the app's IClipboard:
// it keeps the copied text and prints "copied".
using System;
using CYNERO.Programming;

namespace FormsHost
{
    public class Clipboard : IClipboard
    {
        public static string Text { get; private set; }

        public void Copy(string text, string title)
        {
            Text = text;
            Console.WriteLine("copied: " + text);
        }
    }
}
