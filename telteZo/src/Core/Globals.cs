/*
 * Holds process-wide static state: the shortcut manager, connect mode, command set, and registries
 * of types, assemblies by path and modules by name. The registries are read-only properties over
 * mutable collections, so callers add to them in place.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using telteZo.Shortcuts;
using telteZo.Modules;

namespace telteZo.Core
{
    public static class Globals
    {
        public static ShortcutManager ShortcutManager { get; set; }
        public static Extensibility.ext_ConnectMode ConnectMode { get; set; }

        /// <summary>
        /// Unlike the registries below, this has no initializer and stays null until something
        /// assigns it.
        /// </summary>
        public static HashSet<Command> AllCommands { get; set; }

        private static HashSet<Type> allTypes = new HashSet<Type>();
        public static HashSet<Type> AllTypes
        {
            get { return allTypes; }
        }

        /// <summary>
        /// Dictionary with path => assembly
        /// </summary>
        private static Dictionary<string, Assembly> allAssemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Keys use the default case-sensitive comparer, so paths differing only in case are
        /// separate entries.
        /// </summary>
        public static Dictionary<string, Assembly> AllAssemblies
        {
            get { return allAssemblies; }
        }

        /// <summary>
        /// Dictionary with name => module
        /// </summary>
        private static Dictionary<string, Modules.Module> allModules = new Dictionary<string, Modules.Module>();
        public static Dictionary<string, Modules.Module> AllModules
        {
            get { return allModules; }
        }
    }
}
