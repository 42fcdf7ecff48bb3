// Stand-in for PowerPoint's COM add-in loading: finds the add-in class by ProgId in the given assembly and connects it.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;

namespace PowerPoint
{
    public class AddInLoader
    {
        private readonly Microsoft.Office.Interop.PowerPoint.Application app;
        private Array custom = new object[0];

        public AddInLoader(Microsoft.Office.Interop.PowerPoint.Application app) { this.app = app; }

        public object AddIn { get; private set; }
        public Assembly Assembly { get; private set; }
        public string ProgId { get; private set; }

        /// <summary>The type registered under a ProgId: a [ProgId] attribute, else the full type name.</summary>
        public static Type FindType(Assembly asm, string progId)
        {
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            return types.FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId)
                ?? types.FirstOrDefault(t => t.FullName == progId);
        }

        public void Load(string assemblyPath, string progId)
        {
            Assembly = Assembly.LoadFrom(assemblyPath);
            ProgId = progId;
            var type = FindType(Assembly, progId);
            if (type == null)
                throw new InvalidOperationException("No class with ProgId " + progId + " in " + assemblyPath);
            AddIn = Activator.CreateInstance(type);
        }

        public void Connect()
        {
            var comAddIn = app.COMAddIns.Add(ProgId, ProgId, AddIn);
            ((IDTExtensibility2)AddIn).OnConnection(app, ext_ConnectMode.ext_cm_Startup, comAddIn, ref custom);
        }

        public string GetCustomUI() => (AddIn as IRibbonExtensibility)?.GetCustomUI("Microsoft.PowerPoint.Presentation");

        public void AddInsUpdate() => ((IDTExtensibility2)AddIn).OnAddInsUpdate(ref custom);

        public void FactoryAvailable(ICTPFactory factory) => (AddIn as ICustomTaskPaneConsumer)?.CTPFactoryAvailable(factory);

        public void StartupComplete() => ((IDTExtensibility2)AddIn).OnStartupComplete(ref custom);

        public void Shutdown()
        {
            var ext = (IDTExtensibility2)AddIn;
            ext.OnBeginShutdown(ref custom);
            ext.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }

        /// <summary>Calls a ribbon callback of the add-in by name; the arguments after the control are added as the method asks.</summary>
        public object Invoke(string name, params object[] args)
        {
            var methods = AddIn.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(m => m.Name == name).ToList();
            var method = methods.FirstOrDefault(m => m.GetParameters().Length == args.Length)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length > args.Length);
            if (method == null)
                throw new MissingMethodException(AddIn.GetType().FullName, name);
            var ps = method.GetParameters();
            var call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                call[i] = i < args.Length ? args[i] : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            var result = method.Invoke(AddIn, call);
            Array.Copy(call, args, Math.Min(args.Length, call.Length));
            return result;
        }

        public Microsoft.Office.Interop.PowerPoint.Application App => app;
    }
}
