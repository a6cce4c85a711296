/*
 * Event data carrying one string.
 */
using System;

namespace VelleMex.Util
{
    public class StringEventArgs : EventArgs
    {
        public string Text { get; }

        public StringEventArgs(string text) => Text = text;
    }
}
