/*
 * Hooks the current application domain's resource and assembly resolve events once, then loads an
 * assembly by a name computed from the executing assembly. The loaded assembly is kept in a static
 * field.
 */
namespace ForexStrategyBuilder.Infrastructure
{
    using System;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Resources;

    internal partial class DependencyHelper
    {
        private static readonly System.Reflection.Assembly resourcesAssembly;

        static DependencyHelper()
        {
            // Both handlers are attached before Assembly.Load below, so a lookup that fails during
            // that load already reaches them.
            System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(DependencyHelper.ResolveResource);
            System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(DependencyHelper.ResolveAssembly);
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = DependencyHelper.ResolveAssembly(executingAssembly);
            DependencyHelper.resourcesAssembly = System.Reflection.Assembly.Load(assemblyName);
        }
    }
}
