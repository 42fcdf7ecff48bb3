/*
 * Checks the registry to see whether Outlook handles mailto links, and composes a new mail through
 * Outlook COM automation. CreateOutlookMessage creates a blank or template-based MailItem, fills
 * in any non-blank fields, adds attachments, brings Outlook forward and displays the draft. COM
 * failures are sorted by error code either into a message for the user or into Fallback, which
 * uses a MAPI popup unless forceOutlook asks only for a message. Every COM object it acquired is
 * released in the finally block.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;
using Path = Alphaleonis.Win32.Filesystem.Path;

#endregion

namespace telteZo { namespace Helpers {

  using R = Resources.Helpers.OutlookHelpers;

  public static class OutlookHelpers
  {
    #region Methods

    /// <summary>
    /// Returns true only when the mailto ProgId starts with "Outlook" and UseNewOutlook reads as
    /// the integer 1. Unless silent is set, a true result also shows a not-supported notice. Any
    /// exception is logged and gives false.
    /// </summary>
    public static bool IsNewOutlookDefaultMailClient(bool silent = false)
    {
      try
      {
        var isNewOutlookDefaultMailClient = false;
        // Registry.GetValue returns null for a missing key, so the null-conditional with == true
        // counts a missing key as false, just like the empty default.
        if ((Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice", "ProgId", "") as string)?.StartsWith("Outlook", StringComparison.Ordinal) == true)
        {
          // The "as int?" cast gives null for a value that is not a DWORD, so a string "1" yields
          // false.
          isNewOutlookDefaultMailClient = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Office\16.0\Outlook\Preferences", "UseNewOutlook", 0) as int? == 1;
          if (!silent && isNewOutlookDefaultMailClient)
            UiHelpers.ShowInformation(R.IsNewOutlookDefaultMailClient_NotSupported, FormLocation.NearCursor);
        }
        return isNewOutlookDefaultMailClient;
      }
      catch (Exception exception)
      {
        UiHelpers.LogError(exception);
      }
      return false;
    }

    /// <summary>
    /// Does the same mailto ProgId test alone, with no check for the new Outlook and no message to
    /// the user. Exceptions are logged and give false.
    /// </summary>
    public static bool IsOutlookDefaultMailClient()
    {
      try
      {
        return ((Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice", "ProgId", "") as string)?.StartsWith("Outlook", StringComparison.Ordinal) == true);
      }
      catch (Exception exception)
      {
        UiHelpers.LogError(exception);
      }
      return false;
    }

    /// <summary>
    /// Blank or whitespace arguments are skipped, so a template keeps its own subject, recipients
    /// and body.
    /// </summary>
    public static void CreateOutlookMessage(string to, string subject, string body, List<string> attachmentPaths = null, string templatePath = null, bool forceOutlook = false)
    {
      Application application = null;
      Explorers explorers = null;
      NameSpace @namespace = null;
      MAPIFolder folder = null;
      MailItem mailItem = null;
      Inspector inspector = null;
      Attachments attachments = null;
      try
      {
        application = new Application();
        // If the template does not produce a MailItem, the cast throws InvalidCastException, which
        // is logged and sent to Fallback.
        if (!string.IsNullOrWhiteSpace(templatePath))
          mailItem = (MailItem)application.CreateItemFromTemplate(templatePath);
        else
          mailItem = (MailItem)application.CreateItem(OlItemType.olMailItem);
        if (!string.IsNullOrWhiteSpace(subject))
          mailItem.Subject = subject;
        if (!string.IsNullOrWhiteSpace(to))
          mailItem.To = to;
        if (!string.IsNullOrWhiteSpace(body))
          mailItem.Body = body;
        if (attachmentPaths is not null)
        {
          attachments = mailItem.Attachments;
          // Each attachment has its own catch, so a file failing with 0x80004005 only warns and
          // the rest are still added. Any other COM error goes to the outer handler and stops the
          // message.
          foreach (var attachmentPath in attachmentPaths)
          {
            try
            {
              attachments.Add(attachmentPath);
            }
            catch (COMException exception) when ((uint)exception.ErrorCode == 0x80004005)
            {
              UiHelpers.LogError(attachmentPath);
              UiHelpers.LogError(exception);
              UiHelpers.ShowWarning(string.Format(R.CreateOutlookMessage_AttachmentWarning, Path.GetFileName(attachmentPath)), FormLocation.NearCursor);
            }
          }
        }
        explorers = application.Explorers;
        if (explorers.Count == 0) // displaying "Inbox" when no Explorer window is active is more elegant
        {
          @namespace = application.Session;
          folder = @namespace.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
          folder.Display();
        }
        // The Outlook window is raised before Display so the draft opens in front of it.
        BringOutlookWindowToFront();
        mailItem.Display();
      }
      catch (InvalidCastException exception)
      {
        UiHelpers.LogError(exception);
        Fallback(to, subject, attachmentPaths, forceOutlook);
      }
      catch (COMException exception)
      {
        // ErrorCode is a signed int, so it is cast to uint to compare against the hex literals.
        switch ((uint)exception.ErrorCode)
        {
          // These codes and any unlisted code are logged and handled by Fallback.
          case 0x000001AD:
          case 0x80080005:
          {
            UiHelpers.LogError(exception);
            Fallback(to, subject, attachmentPaths, forceOutlook);
            break;
          }
          case 0x80004005: // dialog is displayed in Outlook and needs to be closed first
          {
            UiHelpers.LogError(exception);
            UiHelpers.ShowInformation(R.CreateOutlookMessage_DialogOpen, FormLocation.NearCursor);
            break;
          }
          // This case is not logged. Fallback gets admin = true, so with forceOutlook it shows the
          // privileges message.
          case 0x800702E4: // Admin privileges required
          {
            Fallback(to, subject, attachmentPaths, forceOutlook, true);
            break;
          }
          // This case only informs the user, with no log entry and no Fallback.
          case 0x80004004:
          {
            UiHelpers.ShowInformation(R.CreateOutlookMessage_OutlookClosed, FormLocation.NearCursor);
            break;
          }
          default:
          {
            UiHelpers.LogError(exception);
            Fallback(to, subject, attachmentPaths, forceOutlook);
            break;
          }
        }
      }
      finally
      {
        // Releases run in reverse order of acquisition. The null checks skip objects that were
        // never assigned because an earlier step threw.
        if (attachments is not null)
          Marshal.ReleaseComObject(attachments);
        if (inspector is not null)
          Marshal.ReleaseComObject(inspector);
        if (mailItem is not null)
          Marshal.ReleaseComObject(mailItem);
        if (folder is not null)
          Marshal.ReleaseComObject(folder);
        if (@namespace is not null)
          Marshal.ReleaseComObject(@namespace);
        if (explorers is not null)
          Marshal.ReleaseComObject(explorers);
        if (application is not null)
          Marshal.ReleaseComObject(application);
      }
    }

    /// <summary>
    /// With forceOutlook it only shows a message. Otherwise it opens a MAPI mail popup with the
    /// recipient, attachments and subject, and any failure there is logged and turned into a
    /// warning.
    /// </summary>
    static void Fallback(string to, string subject, List<string> attachmentPaths, bool forceOutlook, bool admin = false)
    {
      if (forceOutlook)
      {
        if (admin)
        {
          UiHelpers.ShowInformation(R.CreateOutlookMessage_AdminPrivilegesRequired, FormLocation.NearCursor);
        }
        else
        {
          UiHelpers.ShowWarning(R.CreateOutlookMessage_UnableToOpen, FormLocation.NearCursor);
        }
      }
      else
      {
        try
        {
          var mapiMail = new MAPIMail();
          mapiMail.AddRecipientTo(to);
          if (attachmentPaths is not null)
            foreach (var attachmentPath in attachmentPaths)
              mapiMail.AddAttachment(attachmentPath);
          // The body is passed as an empty string, so the text given to CreateOutlookMessage does
          // not reach this popup.
          mapiMail.SendMailPopup(subject, "", false);
        }
        catch (Exception exception)
        {
          UiHelpers.LogError(exception);
          UiHelpers.ShowWarning(R.CreateOutlookMessage_UnableToOpen, FormLocation.NearCursor);
        }
      }
    }

    public static void BringOutlookWindowToFront()
    {
      // Only the first process named OUTLOOK is used. If none is running, nothing happens.
      var process = Process.GetProcessesByName("OUTLOOK").FirstOrDefault();
      if (process is not null)
      {
        var hWnd = process.MainWindowHandle;
        WindowHelpers.ShowWindow(hWnd);
        WindowHelpers.SetForegroundWindow(hWnd);
      }
    }

    #endregion
  }
} }
