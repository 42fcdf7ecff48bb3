// Stands in for DevExpress.Skins.SkinManager: the list of assemblies that bring skins.
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        public List<Assembly> Assemblies { get; } = new List<Assembly>();

        public void RegisterAssembly(Assembly assembly)
        {
            if (!Assemblies.Contains(assembly)) Assemblies.Add(assembly);
        }
    }
}
