// Stand-in for Microsoft.Office.Core.CommandBars: built-in commands by id; the host registers what each does and its label.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class CommandBars
    {
        internal CommandBars(object app) { Application = app; }

        public object Application { get; }

        /// <summary>Built-in commands the host offers: id to action.</summary>
        public Dictionary<string, Action> Commands { get; } = new Dictionary<string, Action>();

        /// <summary>Labels of built-in commands; an id without one is labelled by itself.</summary>
        public Dictionary<string, string> Labels { get; } = new Dictionary<string, string>();

        /// <summary>Ids of built-in commands that are disabled now.</summary>
        public HashSet<string> Disabled { get; } = new HashSet<string>();

        private readonly Dictionary<string, CommandBar> bars = new Dictionary<string, CommandBar>();

        /// <summary>A command bar by name (the ribbon, the status bar, ...); the host sets their heights.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public CommandBar this[string Index]
        {
            get
            {
                if (!bars.TryGetValue(Index, out var bar))
                    bars[Index] = bar = new CommandBar(Index);
                return bar;
            }
        }

        /// <summary>Raised by the host whenever the state of commands may have changed (selection, window, ...).</summary>
        public event _CommandBarsEvents_OnUpdateEventHandler OnUpdate;

        public void RaiseOnUpdate() => OnUpdate?.Invoke();

        public void ExecuteMso(string idMso)
        {
            if (!Commands.TryGetValue(idMso, out var action) || Disabled.Contains(idMso))
                throw new System.Runtime.InteropServices.COMException("CommandBars.ExecuteMso : The command is not available: " + idMso);
            if (Repurposed?.Invoke(idMso) != true)
                action();
        }

        public bool GetEnabledMso(string idMso) => Commands.ContainsKey(idMso) && !Disabled.Contains(idMso);

        public bool GetVisibleMso(string idMso) => Commands.ContainsKey(idMso);

        public bool GetPressedMso(string idMso) => false;

        public string GetLabelMso(string idMso) => Labels.TryGetValue(idMso, out var l) ? l : idMso;

        public string GetScreentipMso(string idMso) => GetLabelMso(idMso);

        public string GetSupertipMso(string idMso) => GetLabelMso(idMso);

        public System.Drawing.Image GetImageMso(string idMso, int Width, int Height) => new System.Drawing.Bitmap(Width, Height);

        /// <summary>Set by the host from the add-in's ribbon commands: called before a built-in command runs; true cancels it.</summary>
        public Func<string, bool> Repurposed { get; set; }
    }
}
