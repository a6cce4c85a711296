/*
 * Handler signature for events that pass one string.
 */
namespace VelleMex.Util
{
    public delegate void StringEventHandler(object sender, StringEventArgs e);
}
