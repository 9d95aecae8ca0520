using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace Fenlaria.Tests
{
    /// <summary>
    /// basicSetting, which encloses basicSetting.dataType, has a field of WPF's
    /// System.Windows.Visibility, so the runtime asks for PresentationCore to lay basicSetting out
    /// as soon as a test names dataType. .NET 10 here has no WPF: this hands the loader that one
    /// enum, int-sized as in WPF, and nothing else. No test uses it.
    /// </summary>
    static class PresentationCoreForLayout
    {
        [ModuleInitializer]
        internal static void Register()
        {
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                if (name.Name != "PresentationCore")
                {
                    return null;
                }
                PersistedAssemblyBuilder assembly = new PersistedAssemblyBuilder(new AssemblyName(name.Name) { Version = name.Version }, typeof(object).Assembly);
                assembly.DefineDynamicModule(name.Name).DefineEnum("System.Windows.Visibility", TypeAttributes.Public, typeof(int)).CreateType();
                MemoryStream image = new MemoryStream();
                assembly.Save(image);
                image.Position = 0;
                return context.LoadFromStream(image);
            };
        }
    }
}
