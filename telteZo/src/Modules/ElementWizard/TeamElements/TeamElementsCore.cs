/*
 * Loads team-element locations from a customization settings file and a per-user settings file,
 * and maps each location's own XML document to a TeamElementsLocation object. Templates are read
 * lazily from the customization file and act as a filter: a location is only registered when its
 * provider's templateId matches a template id. Rebuilding the location map stops monitoring on the
 * old locations first, and provider rebuild files are created only on the first build. A named
 * cross-process mutex is taken with SetMutex and must be freed with ReleaseMutex. The registry Run
 * entry and the sync process are switched on or off depending on whether any location syncs.
 */
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Helpers;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.ElementWizard.TeamElements
{
  public static class TeamElementsCore
  {
    /// <summary>
    /// Cached result of the host-process check; null until TrayApp is first read.
    /// </summary>
    private static bool? trayApp = null;

    public static bool TrayApp
    {
      get
      {
        // Computed once per process: true unless the current process name matches this host name,
        // ignoring case.
        if (!trayApp.HasValue)
          trayApp = !(Process.GetCurrentProcess().ProcessName.Equals("POWERPNT",
            System.StringComparison.OrdinalIgnoreCase));
        return trayApp.Value;
      }
    }

    /// <summary>
    /// Built by plain concatenation, so Paths.User must end with a separator for these paths to
    /// point inside it.
    /// </summary>
    public static string TeamElementsXmlPath => Paths.User + "TeamElements.xml";
    public static string TeamElementsPath => Paths.User + "TeamElements\\";
    public static string CustomizationTeamElementsXmlPath => Paths.Customization + "TeamElements.xml";

    public static SafeXmlDocument TeamElementsXml { get; private set; }
    public static SafeXmlDocument CustomizationTeamElementsXml { get; private set; }

    /// <summary>
    /// Keyed by each location's own XmlDocument instance, so lookups match by reference rather than
    /// by content.
    /// </summary>
    private static Dictionary<XmlDocument, TeamElementsLocation> teamElementsLocations;

    public static Dictionary<XmlDocument, TeamElementsLocation> TeamElementsLocations
    {
      get
      {
        if (teamElementsLocations == null)
          UpdateTeamElementsLocations();
        return teamElementsLocations;
      }
    }

    private static List<XmlElement> templates;

    public static List<XmlElement> Templates
    {
      get
      {
        if (templates == null)
          UpdateTemplates();
        return templates;
      }
    }

    /// <summary>
    /// Named mutex, not initially owned, so every process that opens this name shares the same
    /// lock.
    /// </summary>
    private static Mutex mutex = new Mutex(false, "rendavo_TeamElements");
    private static bool hasHandle = false;

    public static bool SetMutex()
    {
      try
      {
        // Waits at most 100 ms and yields false if another holder keeps the lock.
        hasHandle = mutex.WaitOne(100, false);
      }
      catch (AbandonedMutexException)
      {
        // An abandoned mutex is still acquired by this thread, so it counts as held.
        hasHandle = true;
      }
      return hasHandle;
    }

    public static void ReleaseMutex()
    {
      // Only releases when SetMutex succeeded, because releasing an unowned mutex throws.
      if (hasHandle)
        mutex.ReleaseMutex();
    }

    public static string CreateId()
    {
      // Whole seconds since a fixed local origin, written as lowercase hex padded to 8 digits; for
      // example 3600 seconds gives "00000e10". Two calls within the same second return the same
      // id.
      var originTicks = (DateTime.Now - new DateTime(2008, 10, 6, 0, 0, 0, DateTimeKind.Local)).TotalSeconds;
      return ((long)originTicks).ToString("x8");
    }

    public static void UpdateTeamElementsLocations()
    {
      // Remembered before the map is created so that rebuild files are only written on the first
      // build.
      bool firstRun = teamElementsLocations == null;
      if (firstRun)
        teamElementsLocations = new Dictionary<XmlDocument, TeamElementsLocation>();
      if (teamElementsLocations.Count > 0)
      {
        // Each old location stops monitoring before the map is cleared; a failure is logged so the
        // remaining providers are still stopped.
        foreach (var location in teamElementsLocations.Values)
        {
          try
          {
            location.Provider.StopLocationMonitoring();
          }
          catch (Exception ex)
          {
            UiHelpers.LogError(ex);
          }
        }
        teamElementsLocations.Clear();
      }

      // Customization
      CustomizationTeamElementsXml = FileHelpers.LoadXmlDocument(CustomizationTeamElementsXmlPath);
      // Add Locations
      AddTeamElementsLocations(CustomizationTeamElementsXml, true);

      // User Settings
      TeamElementsXml = File.Exists(TeamElementsXmlPath)
        ? FileHelpers.LoadXmlDocument(TeamElementsXmlPath)
        : CreateTeamElementsXml(TeamElementsXmlPath);
      // Add Locations
      AddTeamElementsLocations(TeamElementsXml);

      // On later refreshes the providers keep their existing rebuild state.
      if (firstRun)
        foreach (var location in teamElementsLocations.Values)
          location.Provider.CreateRebuildFile();
    }

    /// <summary>
    /// Saves the empty root document at once, so the file exists on the next start.
    /// </summary>
    private static SafeXmlDocument CreateTeamElementsXml(string path)
    {
      var xmlTeamElements = new SafeXmlDocument();
      var xRoot = xmlTeamElements.CreateElement("rendavo");
      xmlTeamElements.AppendChild(xRoot);
      xmlTeamElements.Save(path);
      return xmlTeamElements;
    }

    private static void AddTeamElementsLocations(XmlDocument xmlTeamElements, bool isCustomization = false)
    {
      // A missing or unreadable settings file gives null and adds no locations.
      if (xmlTeamElements != null)
      {
        // Load Locations
        foreach (XmlElement xLocation in xmlTeamElements.SelectNodes("/rendavo/teamelements"))
        {
          // Entries without a provider child element are skipped.
          if (xLocation.SelectSingleNode("./provider") is XmlElement xProvider)
          {
            var templateId = xProvider.GetAttribute("templateId");
            // Only the user document is changed here: a blank templateId is filled with the id of
            // the first NetworkShare template and saved straight away.
            if (xmlTeamElements == TeamElementsXml && string.IsNullOrWhiteSpace(templateId))
            {
              var template = Templates.FirstOrDefault(t => t.GetAttribute("type") == "NetworkShare");
              if (template != null)
              {
                var classId = template.GetAttribute("id");
                if (!string.IsNullOrWhiteSpace(classId))
                {
                  xProvider.SetAttribute("templateId", classId);
                  TeamElementsXml.Save();
                }
              }
            }

            // Entries whose templateId matches no template id are not registered.
            if (!Templates.Any(x => x.GetAttribute("id") == templateId)) continue;

            try
            {
              var location = new TeamElementsLocation(xLocation, isCustomization);
              // Dictionary.Add throws when the document is already a key; that error and any
              // constructor error are logged, and loading continues.
              teamElementsLocations.Add(location.TeamElementsXml, location);
            }
            catch (Exception ex)
            {
              UiHelpers.LogError(ex);
            }            
          }
        }
      }
    }

    public static TeamElementsLocation GetTeamElementsLocation(XmlElement xItem)
    {
      // Returns null when the item's document belongs to no registered location.
      return TeamElementsLocations.ContainsKey(xItem.OwnerDocument) ? TeamElementsLocations[xItem.OwnerDocument] : null;
    }

    public static void UpdateTemplates()
    {
      // Rebuilt from scratch; only template elements with a non-blank id are kept, which is what
      // the filter in AddTeamElementsLocations depends on.
      templates = new List<XmlElement>();
      var xmlTemplates = FileHelpers.LoadXmlDocument(Path.Combine(Paths.Customization, "TeamElements.xml"));
      if (xmlTemplates != null)
        foreach (XmlElement xItem in xmlTemplates.SelectNodes("rendavo/template"))
        {
          if (!string.IsNullOrWhiteSpace(xItem.GetAttribute("id")))
            templates.Add(xItem);
        }
    }

    public static TeamElementsLocation AddTeamElementsLocation(IWin32Window owner)
    {
      // The form receives the live location map and user XML; the new location is returned only
      // when the dialog closes with OK.
      using (var newLocation = new TeamElementsForm(TeamElementsLocations, TeamElementsXml, TeamElementsXmlPath, null, null))
      {
        var result = newLocation.ShowDialog(owner);
        return result == DialogResult.OK
          ? newLocation.thisTeamElementsLocation
          : null;
      }
    }

    public static bool EditTeamElementsLocation(TeamElementsLocation location)
    {
      // The provider XML text is saved before the dialog opens; true is returned only for OK with
      // changed provider XML.
      var xProvider = location.Xml.SelectSingleNode("./provider") as XmlElement;
      var oldData = xProvider.OuterXml;
      using (var editLocation = new TeamElementsForm(TeamElementsLocations, TeamElementsXml, TeamElementsXmlPath, location, xProvider))
      {
        if (editLocation.ShowDialog() == DialogResult.OK)
        {
          xProvider = editLocation.thisTeamElementsLocation.Xml.SelectSingleNode("./provider") as XmlElement;
          if (oldData != xProvider.OuterXml)
            return true;
        }
      }
      return false;
    }

    public static void RemoveTeamElementsLocation(TeamElementsLocation location)
    {
      // Stop Monitoring
      location.Provider.StopLocationMonitoring();

      // Remove Location
      TeamElementsLocations.Remove(location.TeamElementsXml);
      // The element is detached from the user document before saving, so the saved file no longer
      // lists this location.
      if (location.Xml.ParentNode != null)
        location.Xml.ParentNode.RemoveChild(location.Xml);
      // Save
      TeamElementsXml.Save(TeamElementsXmlPath);

      // Delete User Files for Location
      var userfiles = location.TeamElementsUserPath;
      try
      {
        // Deletes the location's user files recursively; a failure is logged and does not undo the
        // removal.
        Directory.Delete(userfiles, true, true);
      }
      catch (Exception ex)
      {
        UiHelpers.LogError(ex);
      }

      // Checked again because the removed location may have been the last one that syncs.
      SetTeamsyncAutoStart();
    }

    public static string GetFullPath(XmlElement xItem)
    {
      var location = GetTeamElementsLocation(xItem);
      // An empty string means the item has no registered location.
      if (location == null)
        return "";
      return Path.Combine(location.TeamElementsPath, location.GetRelativePath(xItem));
    }

    public static string GetThumbPath(string path)
    {
      try
      {
        if (string.IsNullOrEmpty(path))
          return "";
        // For example "C:\a\deck.pptx" becomes "C:\a\deck_thumb.png"; bad path characters are
        // logged and the exception is rethrown.
        return Path.Combine(Path.GetDirectoryName(path), $"{Path.GetFileNameWithoutExtension(path)}_thumb.png");
      }
      catch (ArgumentException ae)
      {
        UiHelpers.LogError($"Error in GetThumbPath: {path}");
        UiHelpers.LogError(ae);
        throw;
      }
    }

    public static void Initialize()
    {
      // Reading TeamElementsLocations below builds the map on first use before each provider is
      // initialized.
      SetTeamsyncAutoStart();

      foreach (var location in TeamElementsLocations.Values)
        location.Provider.Initialize();
    }

    public static void SetTeamsyncAutoStart()
    {
      try
      {
        var programPath = Path.Combine(Paths.Program, "telteZoteamsync.exe");
        using (var rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
        {
          var processes = Process.GetProcessesByName("telteZoteamsync");
          // Autostart and launch require the customization file and at least one location with
          // sync enabled; otherwise the Run value is removed and running sync processes are
          // killed.
          if (File.Exists(Path.Combine(Paths.Customization, "TeamElements.xml")) &&
              TeamElementsLocations.Any(l => !l.Value.Provider.NoSync))
          {
            // Writes the value only when it is absent, so an existing entry is left unchanged.
            if (rk.GetValue("telteZoteamsync") == null)
            {
              rk.SetValue("telteZoteamsync", programPath, RegistryValueKind.String);
            }
            if(processes.Length == 0)
              Process.Start(programPath);
          }
          else
          {
            // The false argument stops DeleteValue from throwing when the value does not exist.
            rk.DeleteValue("telteZoteamsync", false);
            foreach (var process in processes)
            {
              process.Kill();
            }
          }
        }
      }
      catch (Exception ex)
      {
        UiHelpers.LogError(ex);
      }
    }

    public static bool IsTeamElements(XmlElement xItem)
    {
      // True when the item comes from a location's own document, whose root is named teamelements,
      // rather than from a settings file rooted at rendavo.
      return xItem.OwnerDocument.DocumentElement.Name == "teamelements";
    }


  }

}
