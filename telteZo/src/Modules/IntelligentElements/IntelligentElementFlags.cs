using System;

namespace telteZo.Modules.IntelligentElements
{
    /// <summary>
    /// Options of an intelligent element, stored by name in its flags tag.
    /// </summary>
    [Flags]
    public enum IntelligentElementFlags
    {
        None = 0,
        /// <summary>Filled only when the update is forced.</summary>
        ForceOnly = 1,
        /// <summary>Its tags are removed after it was filled in a new presentation.</summary>
        SelfDestroy = 2
    }
}
