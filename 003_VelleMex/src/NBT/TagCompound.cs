using System.Collections.Generic;

namespace VelleMex.NBT
{
    /// <summary>
    /// Именованные значения сохраняемых данных, в памяти
    /// </summary>
    public class TagCompound : Dictionary<string, object> { }
}
