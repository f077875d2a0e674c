// Stand-in for the maker's Atheros.Toolkit.Modularity: only the members this project uses.
using System;

namespace Atheros.Toolkit.Modularity
{
    public interface IModuleProperties
    {
    }

    public interface IModuleAware
    {
        void Initialize(IModuleProperties properties);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleRegistrationAttribute : Attribute
    {
        public ModuleRegistrationAttribute(string moduleName)
        {
        }
    }
}
