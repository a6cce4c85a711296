using System.Collections.Generic;

namespace VelleMex.NBT
{
    /// <summary>
    /// Named values of saved data, in memory
    /// </summary>
    public class TagCompound : Dictionary<string, object> { }
}
