using System.Reflection;
using System.Runtime.CompilerServices;

namespace RalsaRen.Common
{
    /// <summary>
    /// This class is a container for dinamically loaded
    /// Processor modules.
    /// </summary>
    public class AssemblyModule
    {
        /// <summary>
        /// Processor name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Processor object instance.
        /// </summary>
        public object Module;
    }
}
