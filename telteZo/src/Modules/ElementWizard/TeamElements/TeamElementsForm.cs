/*
 * A modal dialog for creating or editing one Team Elements location, stored as a teamelements
 * element with a provider child in a shared XML document. The constructor fills a provider list
 * from TeamElementsCore.Templates, and the selected template's index drives the defaults, the
 * authenticator choices, which fields are shown and which are locked. On OK, the input is
 * validated per provider type and checked for name and path conflicts with the other locations. A
 * temporary location is then built from the form and its connection is tested. On success it
 * either becomes a new location saved to disk or updates the edited one; on failure it is
 * discarded.
 */
using talraNex.Authenticators;
using talraNex.SharePoint;
using telteZo.Helpers;
using telteZo.Modules.ElementWizard.TeamElements.Providers;
using telteZo.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Alphaleonis.Win32.Filesystem;

namespace telteZo.Modules.ElementWizard.TeamElements
{
	/// <summary>
	/// The form owns its field values only as control text. Every TeamElements* property reads or
	/// writes a control, and all template-based lookups go through ProviderEdit.SelectedIndex.
	/// </summary>
	public class TeamElementsForm : XtraForm
	{
		/// <summary>
		/// Localized strings for labels, warnings and display names; display keys are built by
		/// prefixing "Provider_" or "Auth_" to template values.
		/// </summary>
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.ElementWizard.TeamElements.TeamElementsForm));

		#region Fields

		/// <summary>
		/// The document that receives a new teamelements element and is saved to
		/// teamElementsXmlPath when a location is added.
		/// </summary>
		private SafeXmlDocument teamElementsXml;
		/// <summary>
		/// All known locations, keyed by each location's own XML document; a newly created location
		/// is added here so the caller's dictionary grows.
		/// </summary>
		private Dictionary<XmlDocument, TeamElementsLocation> teamElementsLocations;
		/// <summary>
		/// Every location except the one being edited, compared by reference; used for the
		/// duplicate-name and path-conflict checks. When creating, the constructor's location
		/// argument is null, so every value is kept.
		/// </summary>
		private List<TeamElementsLocation> otherTeamElementsLocations;
		/// <summary>
		/// Internal authenticator values, kept index-aligned with the display strings in AuthEdit;
		/// rebuilt whenever the provider changes.
		/// </summary>
		private List<string> authenticators;
		/// <summary>
		/// Id for a new teamelements element, created once per form.
		/// </summary>
		private string teamElementsId;
		private string teamElementsXmlPath;
		/// <summary>
		/// Snapshot of the field values taken when the form is first shown, compared on OK to
		/// decide whether an edit needs confirmation.
		/// </summary>
		private string initialProviderType;
		private string initialName;
		private string initialLocation;
		private string initialUsername;
		private string initialPassword;
		private string initialScopes;
		private string initialClientId;
		private string initialTenantId;
		private string initialAuth;
		/// <summary>
		/// True only when the constructor matched xProvider to a template; selects the edit path in
		/// OkButton_Click and enables the current-user display.
		/// </summary>
		private bool editing;

		private IContainer components;
		private FlowLayoutPanel ButtonPanel;
		private SimpleButton OkButton;
		private SimpleButton CloseButton;
		private PictureBox Logo;
		private TableLayoutPanel TablePanel;
		private LabelControl NameLabel;
		private ComboBoxEdit ProviderEdit;
		private TextEdit NameEdit;
		private TextEdit LocationEdit;
		private LabelControl LocationLabel;
		private LabelControl ProviderLabel;
		private LabelControl UserLabel;
		private TextEdit UserEdit;
		private LabelControl PasswordLabel;
		private TextEdit PasswordEdit;
		private SimpleButton SelectLocationButton;
		private LabelControl AuthLabel;
		private ComboBoxEdit AuthEdit;
		private LabelControl ScopesLabel;
		private TextEdit ScopesEdit;
		private LabelControl TenantIdLabel;
		private LabelControl ClientIdLabel;
		private TextEdit ClientIdEdit;
		private TextEdit TenantIdEdit;
		private SimpleButton LogOutButton;
		private FlowLayoutPanel CurrentUserPanel;
		private LabelControl CurrentUserDisplayLabel;
		private LabelControl CurrentUserLabel;
		private Label EndOfTableLabel;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the current Team Elements location.
		/// </summary>
		public TeamElementsLocation thisTeamElementsLocation { get; private set; }

		/// <summary>
		/// Gets or sets the name shown in the 'TeamElements Name' field.
		/// </summary>
		public string TeamElementsName
		{
			get { return NameEdit.Text.Trim(); }
			set { NameEdit.Text = value; }
		}

		/// <summary>
		/// Gets the provider type of the selected Team Elements provider.
		/// </summary>
		public string TeamElementsProviderType
		{
			get
			{
				// Comes from the selected template, not from the stored provider XML, so it
				// follows ProviderEdit's index.
				return GetAttributeOfSelectedTemplate("type");
			}
		}

		/// <summary>
		/// Gets or sets the location shown in the 'Location' field.
		/// </summary>
		public string TeamElementsLocation
		{
			// Trailing backslashes are removed, so `C:\Docs\` reads as `C:\Docs`; the same
			// trimming applies to the username, scopes, client ID and tenant ID getters below.
			get { return LocationEdit.Text.Trim().TrimEnd('\\'); }
			set { LocationEdit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the username shown in the 'Username' field.
		/// </summary>
		public string TeamElementsUsername
		{
			get { return UserEdit.Text.Trim().TrimEnd('\\'); }
			set { UserEdit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the password shown in the 'Password' field (Encrypted).
		/// </summary>
		public string TeamElementsPassword
		{
			// The getter returns encrypted text on every read, so emptiness checks and the
			// initial-value comparison work on the encrypted form; the setter expects encrypted
			// input and shows the decrypted text.
			get { return EncryptionHelpers.Encrypt(PasswordEdit.Text.Trim(), null); }
			set { PasswordEdit.Text = EncryptionHelpers.Decrypt(value, null); }
		}

		/// <summary>
		/// Gets or sets the authentication scopes shown in the 'Scopes' field.
		/// </summary>
		public string TeamElementsScopes
		{
			get { return ScopesEdit.Text.Trim().TrimEnd('\\'); }
			set { ScopesEdit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the authentication client ID shown in the 'Client ID' field.
		/// </summary>
		public string TeamElementsClientId
		{
			get { return ClientIdEdit.Text.Trim().TrimEnd('\\'); }
			set { ClientIdEdit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the authentication tenant ID shown in the 'Tenant ID' field.
		/// </summary>
		public string TeamElementsTenantId
		{
			get { return TenantIdEdit.Text.Trim().TrimEnd('\\'); }
			set { TenantIdEdit.Text = value; }
		}

		/// <summary>
		/// Gets or sets the selected authenticator shown in the 'Authentication' field.
		/// </summary>
		public string TeamElementsAuthenticator
		{
			get
			{
				int index = AuthEdit.SelectedIndex;
				// With no authenticators, for example when the template has no authType, this
				// returns an empty string.
				if (index > -1 && index < authenticators.Count)
				{
					return authenticators.ElementAt(index);
				}
				return "";
			}
			set
			{
				// A value not in the list falls back to the first entry; if the stored value is
				// "NTLM" but the template offers only "Interactive", index 0 is selected.
				int index = authenticators.FindIndex(a => a.ToString() == value);
				AuthEdit.SelectedIndex = index < 0 ? 0 : index;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TeamElementsForm" /> class.
		/// </summary>
		/// <param name="locations">The collection of all Team Elements locations.</param>
		/// <param name="teamElementsXml"></param>
		/// <param name="teamElementsXmlPath"></param>
		/// <param name="teamElementsLocation">The current Team Elements location.</param>
		/// <param name="xProvider"></param>
		public TeamElementsForm(
			Dictionary<XmlDocument, TeamElementsLocation> locations,
			SafeXmlDocument teamElementsXml,
			string teamElementsXmlPath,
			TeamElementsLocation teamElementsLocation = null,
			XmlElement xProvider = null)
		{
			InitializeComponent();

			// Create unique ID
			teamElementsId = TeamElementsCore.CreateId();
			this.teamElementsXmlPath = teamElementsXmlPath;

			// Create list of existing locations
			this.teamElementsXml = teamElementsXml;
			teamElementsLocations = locations;
			// Reference comparison: the edited location is left out so that its own name and path
			// do not count as conflicts with itself.
			otherTeamElementsLocations = teamElementsLocations.Values.ToList().Where(l => l != teamElementsLocation).ToList();

			authenticators = new List<string>();

			// Get list of providers
			TeamElementsCore.UpdateTemplates();

			// Provider display texts are added in the order of TeamElementsCore.Templates, so a
			// ProviderEdit index equals a template index. GetAttributeOfSelectedTemplate relies on
			// this.
			Logo.Image = UiHelpers.GetLogo(Handle, false);
			foreach (XmlElement xTemplate in TeamElementsCore.Templates)
			{
				// A display text is the localized provider type plus the template name when there
				// is one, for example "<Provider_SharePoint text> - Intranet".
				string provider = resources.GetString("Provider_" + xTemplate.GetAttribute("type"));
				string name = xTemplate.GetAttribute("name");
				if (!string.IsNullOrEmpty(name))
				{
					provider += " - " + name;
				}
				ProviderEdit.Properties.Items.Add(provider);
			}

			// Everything if and only if editing
			int providerIndex = xProvider != null ? TeamElementsCore.Templates.FindIndex(x => x.GetAttribute("id") == xProvider.GetAttribute("templateId")) : -1;
			if (providerIndex > -1) // editing
			{
				// editing and thisTeamElementsLocation are set before SelectedIndex changes,
				// because the selection handlers call ShowHideControls, which reads both of them
				// for the current-user panel.
				editing = true;
				thisTeamElementsLocation = teamElementsLocation;
				// Selecting the template first lets ProviderEdit_SelectedIndexChanged load
				// template defaults and the authenticator list. The stored values assigned next
				// then replace those defaults, and the authenticator setter can find its index.
				ProviderEdit.SelectedIndex = providerIndex;
				ProviderEdit.Enabled = false;

				// The provider element's parent is the teamelements element that holds the
				// location name.
				XmlElement xTeamElements = (XmlElement)xProvider.ParentNode;
				TeamElementsName = xTeamElements.GetAttribute("name");
				TeamElementsLocation = Provider.GetAttribute(xProvider, "location");
				TeamElementsUsername = Provider.GetAttribute(xProvider, "username");
				TeamElementsPassword = Provider.GetAttribute(xProvider, "password");
				TeamElementsScopes = Provider.GetAttribute(xProvider, "scopes");
				TeamElementsClientId = Provider.GetAttribute(xProvider, "clientId");
				TeamElementsTenantId = Provider.GetAttribute(xProvider, "tenantId");
				TeamElementsAuthenticator = Provider.GetAttribute(xProvider, "authType");
			}
			else
			{
				TeamElementsName = "";
				TeamElementsLocation = "";
				TeamElementsUsername = "";
				TeamElementsPassword = "";
				TeamElementsScopes = "";
				TeamElementsClientId = "";
				TeamElementsTenantId = "";
				// Setting index 0 runs the selection handler, which overwrites the blanks just set
				// with the first template's defaults.
				ProviderEdit.SelectedIndex = 0;

				// disable if 1 provider only
				if (ProviderEdit.Properties.Items.Count == 1)
				{
					ProviderEdit.Enabled = false;
				}
			}

			Text = resources.GetString("Form_Text");
			NameLabel.Text = resources.GetString("NameLabel_Text");
			ProviderLabel.Text = resources.GetString("ProviderLabel_Text");
			LocationLabel.Text = resources.GetString("LocationLabel_Text");
			UserLabel.Text = resources.GetString("UserLabel_Text");
			PasswordLabel.Text = resources.GetString("PasswordLabel_Text");
			ScopesLabel.Text = resources.GetString("ScopesLabel_Text");
			ClientIdLabel.Text = resources.GetString("ClientIdLabel_Text");
			TenantIdLabel.Text = resources.GetString("TenantIdLabel_Text");
			AuthLabel.Text = resources.GetString("AuthLabel_Text");
			OkButton.Text = resources.GetString("OkButton_Text");
			CloseButton.Text = resources.GetString("CloseButton_Text");
			LogOutButton.Text = resources.GetString("LogOutButton_Text");
			CurrentUserLabel.Text = resources.GetString("CurrentUserLabel_Text");

			// Buttons are widened to their localized text plus 10 pixels of padding.
			OkButton.Width = OkButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
			LogOutButton.Width = LogOutButton.CalcBestSize().Width + 10;
			// A first height estimate; ShowHideControls recomputes the height from the visible
			// rows right after.
			ClientSize = new Size(ClientSize.Width, TablePanel.Bottom + ButtonPanel.Height + ButtonPanel.Margin.Vertical);

			ShowHideControls();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Validation runs in this order: unique name, non-empty name, provider-specific location
		/// and credential rules, then path conflicts, then confirmation of edits. Each failure
		/// shows a warning and leaves the dialog open.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			// The name comparison ignores case, so "Docs" conflicts with an existing "docs".
			if (otherTeamElementsLocations.Select(l => l.Name).Contains(TeamElementsName, StringComparer.OrdinalIgnoreCase))
			{
				UiHelpers.ShowWarning(string.Format(resources.GetString("NameExists_Warning"), TeamElementsName), FormLocation.NearCursor);
				return;
			}

			if (string.IsNullOrEmpty(TeamElementsName))
			{
				UiHelpers.ShowWarning(resources.GetString("NameIsEmpty_Warning"), FormLocation.NearCursor);
				return;
			}

			// Sync-folder providers need a plain local folder. Empty text, a path starting with a
			// backslash, a path that NetworkHelpers.GetUNCPath resolves to a network path, and
			// anything starting with "http" are all rejected.
			if (TeamElementsProviderType == "ThirdPartySync" || TeamElementsProviderType == "OneDrive")
			{
				if (string.IsNullOrEmpty(TeamElementsLocation))
				{
					UiHelpers.ShowWarning(resources.GetString("SaveLocation_Warning"), FormLocation.NearCursor);
					return;
				}
				var uncPath = NetworkHelpers.GetUNCPath(TeamElementsLocation);
				if (TeamElementsLocation.StartsWith("\\") || uncPath != null)
				{
					UiHelpers.ShowWarning(string.Format(resources.GetString("NetworkPath_Warning"), uncPath), FormLocation.NearCursor);
					return;
				}
				if (TeamElementsLocation.StartsWith("http", StringComparison.Ordinal))
				{
					if (TeamElementsProviderType == "OneDrive")
					{
						UiHelpers.ShowWarning(resources.GetString("UrlOneDrive_Warning"), FormLocation.NearCursor);
					}
					else
					{
						UiHelpers.ShowWarning(resources.GetString("UrlThirdPartySync_Warning"), FormLocation.NearCursor);
					}
					return;
				}
			}
			else if (TeamElementsProviderType == "NetworkShare")
			{
				// A network-share location not already in backslash form is replaced by the path
				// from NetworkHelpers.GetUNCPath; if that gives none, the input is rejected.
				if (!TeamElementsLocation.StartsWith("\\"))
				{
					var uncPath = NetworkHelpers.GetUNCPath(TeamElementsLocation);
					if (uncPath != null)
					{
						TeamElementsLocation = uncPath;
					}
					else
					{
						UiHelpers.ShowWarning(resources.GetString("NoNetworkShare_Warning"), FormLocation.NearCursor);
						return;
					}
				}
			}
			else if (TeamElementsProviderType == "SharePoint")
			{
				if (!TeamElementsLocation.StartsWith("http://") && !TeamElementsLocation.StartsWith("https://"))
				{
					UiHelpers.ShowWarning(resources.GetString("NoSharePointURL_Warning"), FormLocation.NearCursor);
					return;
				}

				// valid becomes true only in a branch for a known authenticator whose checks all
				// pass. Any other authenticator value leaves it false, so the click returns with
				// no message.
				bool valid = false;
				if (TeamElementsAuthenticator == "UsernamePassword")
				{
					var lastDot = TeamElementsUsername.LastIndexOf('.');
					var firstAt = lastDot < 0 ? -1 : TeamElementsUsername.LastIndexOf('@', lastDot);
					var atCount = firstAt < 0 ? -1 : TeamElementsUsername.LastIndexOf('@', firstAt);

					if (lastDot < 0 || firstAt < 0 || atCount < 0)
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidUsername_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsPassword))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidPassword_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsScopes))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidScopes_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsClientId))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidClientId_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsTenantId))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidTenantId_Warning"), FormLocation.NearCursor);
					}
					else
					{
						valid = true;
					}
				}
				else if (TeamElementsAuthenticator == "Interactive")
				{
					if (string.IsNullOrEmpty(TeamElementsScopes))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidScopes_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsClientId))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidClientId_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsTenantId))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidTenantId_Warning"), FormLocation.NearCursor);
					}
					else
					{
						valid = true;
					}
				}
				else if (TeamElementsAuthenticator == "IntegratedWindows")
				{
					if (string.IsNullOrEmpty(TeamElementsScopes))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidScopes_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsClientId))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidClientId_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsTenantId))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidTenantId_Warning"), FormLocation.NearCursor);
					}
					else
					{
						valid = true;
					}
				}
				else if (TeamElementsAuthenticator == "Legacy")
				{
					if (string.IsNullOrEmpty(TeamElementsUsername))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidUsername_Warning"), FormLocation.NearCursor);
					}
					else if (string.IsNullOrEmpty(TeamElementsPassword))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidPassword_Warning"), FormLocation.NearCursor);
					}
					else
					{
						valid = true;
					}
				}
				else if (TeamElementsAuthenticator == "NTLM")
				{
					// For NTLM, username and password must be given together or both left empty;
					// both empty is accepted.
					if (string.IsNullOrEmpty(TeamElementsUsername) && !string.IsNullOrEmpty(TeamElementsPassword))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidUsername_Warning"), FormLocation.NearCursor);
					}
					else if (!string.IsNullOrEmpty(TeamElementsUsername) && string.IsNullOrEmpty(TeamElementsPassword))
					{
						UiHelpers.ShowWarning(resources.GetString("InvalidPassword_Warning"), FormLocation.NearCursor);
					}
					else
					{
						valid = true;
					}
				}
				if (!valid)
				{
					return;
				}
			}

			// Non-SharePoint paths are normalized before comparison, so "%USERPROFILE%\Docs"
			// expands to an absolute path. SharePoint URLs are compared as typed.
			string fullPath = TeamElementsProviderType == "SharePoint" ? TeamElementsLocation : Path.GetFullPath(Environment.ExpandEnvironmentVariables(TeamElementsLocation));
			foreach (TeamElementsLocation l in otherTeamElementsLocations)
			{
				string otherFullPath = (l.Provider.GetType() == typeof(SharePointProvider)) ? l.Provider.Location : Path.GetFullPath(Environment.ExpandEnvironmentVariables(l.Provider.Location));
				// A false result from Provider.ValidatePath against any other location is treated
				// as a conflict, and both names are reported.
				if (!Provider.ValidatePath(fullPath, otherFullPath))
				{
					UiHelpers.ShowWarning(string.Format(resources.GetString("LocationConflict_Warning"), TeamElementsName, l.Name), FormLocation.NearCursor);
					return;
				}
			}

			// Ask confirmation when editing
			if (editing)
			{
				// Any difference from the snapshot taken in TeamElementsForm_Shown triggers the
				// question; answering No keeps the dialog open unchanged.
				if (initialLocation != TeamElementsLocation ||
					initialAuth != TeamElementsAuthenticator ||
					initialUsername != TeamElementsUsername ||
					initialPassword != TeamElementsPassword ||
					initialScopes != TeamElementsScopes ||
					initialClientId != TeamElementsClientId ||
					initialTenantId != TeamElementsTenantId ||
					initialName != TeamElementsName ||
			   initialProviderType != TeamElementsProviderType)
				{
					if (UiHelpers.AskQuestion(resources.GetString("ConfirmChanges_Warning"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}
				}
			}

			// Must run before ApplyAttributes, because UpdateProviderAttribute casts each
			// control's Tag to bool to decide whether to write or remove an attribute.
			SaveVisibilityToTags(Controls);

			// Create new teamelements element
			XmlElement xTeamElements = teamElementsXml.CreateElement("teamelements");
			// The id created in the constructor is used only by this new element; in edit mode,
			// ApplyAttributes later writes to the existing element, which keeps its own id.
			xTeamElements.SetAttribute("id", teamElementsId);

			XmlElement xProvider = teamElementsXml.CreateElement("provider");
			xTeamElements.AppendChild(xProvider);

			// Apply settings of form and template
			ApplyAttributes(xTeamElements);

			// Create temporary Team Elements location from new teamelements element
			var newLocation = new TeamElementsLocation(xTeamElements, false);

			try
			{
				// if editing existing location
				//  duplicate current cached credentials
				SharePointProvider o = thisTeamElementsLocation?.Provider as SharePointProvider;
				SharePointProvider n = newLocation.Provider as SharePointProvider;
				if (editing && o != null && n != null)
				{
					if (File.Exists(o.AccountIdPath))
						File.Copy(o.AccountIdPath, n.AccountIdPath, true);
					if (File.Exists(o.CacheFilePath))
						File.Copy(o.CacheFilePath, n.CacheFilePath, true);
				}

				// Check connection of temporary location
				// This will use duplicated cached credentials from existing location, if we can
				newLocation.Provider.Client.CheckConnection(false);

				if (editing)
				{
					// Update TeamElements id and name of current teamelements element
					ApplyAttributes(thisTeamElementsLocation.Xml);

					// Apply new credentials to current instance
					if (o != null && n != null)
					{
						// After a successful check, credentials from the temporary provider
						// overwrite the edited provider's files. Clearing Client makes the next
						// access build a client from them.
						File.Copy(n.CacheFilePath, o.CacheFilePath, true);
						File.Copy(n.AccountIdPath, o.AccountIdPath, true);
						o.Client = null; // will be recreated next at next client access
					}

					// Remove temporary location
					TeamElementsCore.RemoveTeamElementsLocation(newLocation);
				}
				else
				{
					// Make temporary location permanent by adding it to locations
					teamElementsLocations.Add(newLocation.TeamElementsXml, newLocation);

					// Add new teamelements element to document
					teamElementsXml.DocumentElement.AppendChild(xTeamElements);

					// Save result
					thisTeamElementsLocation = newLocation;
					// Only the new-location path saves the document here; the edit path changes
					// thisTeamElementsLocation.Xml without saving in this method.
					teamElementsXml.Save(teamElementsXmlPath);
				}

				DialogResult = DialogResult.OK;
				Close();
			}
			catch
			{
				// Remove held locations
				TeamElementsCore.RemoveTeamElementsLocation(newLocation);

				// Show warning
				UiHelpers.ShowWarning(resources.GetString("SaveLocation_Warning"), FormLocation.NearCursor);
			}
		}

		/// <summary>
		/// Walks the whole control tree depth-first and stores each control's Visible value in Tag,
		/// so hidden fields are left out when attributes are applied.
		/// </summary>
		private void SaveVisibilityToTags(Control.ControlCollection controls)
		{
			foreach (Control c in controls)
			{
				if (c.HasChildren)
				{
					// Look through collection recursively
					SaveVisibilityToTags(c.Controls);
				}
				c.Tag = c.Visible; // will be bool instead of string!
			}
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion

		#region Template-specific event handlers

		/// <summary>
		/// Maps the ProviderEdit index to the template at the same position. An out-of-range index
		/// gives an empty string, and XmlElement.GetAttribute also gives an empty string for a
		/// missing attribute.
		/// </summary>
		private string GetAttributeOfSelectedTemplate(string attribute)
		{
			int index = ProviderEdit.SelectedIndex;
			if (index > -1 && index < TeamElementsCore.Templates.Count)
			{
				return TeamElementsCore.Templates.ElementAt(index).GetAttribute(attribute);
			}
			return "";
		}

		/// <summary>
		/// Loads the selected template's default values; the password default is decrypted by the
		/// property setter. The template's authType is a '|'-separated list, so
		/// "Interactive|UsernamePassword" yields two authenticators, shown as the
		/// "Auth_Interactive" and "Auth_UsernamePassword" resource strings.
		/// </summary>
		private void ProviderEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			TeamElementsLocation = GetAttributeOfSelectedTemplate("location");
			TeamElementsUsername = GetAttributeOfSelectedTemplate("username");
			TeamElementsPassword = GetAttributeOfSelectedTemplate("password");
			TeamElementsScopes = GetAttributeOfSelectedTemplate("scopes");
			TeamElementsClientId = GetAttributeOfSelectedTemplate("clientId");
			TeamElementsTenantId = GetAttributeOfSelectedTemplate("tenantId");
			authenticators.Clear();
			AuthEdit.Properties.Items.Clear();
			string authType = GetAttributeOfSelectedTemplate("authType");
			if (!string.IsNullOrEmpty(authType))
			{
				authenticators = authType.Split('|').ToList();
			}
			foreach (string value in authenticators)
			{
				AuthEdit.Properties.Items.Add(resources.GetString("Auth_" + value));
			}
			// Selecting the first authenticator runs AuthenticationEdit_SelectedValueChanged,
			// which refreshes the visible fields again.
			AuthEdit.SelectedIndex = 0;

			ShowHideControls();
		}

		/// <summary>
		/// Runs after the constructor has filled the fields, so the snapshot holds the stored or
		/// default values. initialPassword holds the encrypted form returned by the property.
		/// </summary>
		private void TeamElementsForm_Shown(object sender, EventArgs e)
		{
			initialProviderType = TeamElementsProviderType;
			initialName = TeamElementsName;
			initialLocation = TeamElementsLocation;
			initialUsername = TeamElementsUsername;
			initialPassword = TeamElementsPassword;
			initialScopes = TeamElementsScopes;
			initialClientId = TeamElementsClientId;
			initialTenantId = TeamElementsTenantId;
			initialAuth = TeamElementsAuthenticator;
		}

		#endregion

		#region Control-specific event handlers

		private void SelectLocationButton_Click(object sender, EventArgs e)
		{
			FolderSelectDialog dialog = new FolderSelectDialog(resources.GetString("SelectLocationDialog_Title"));
			// The folder dialog opens at the current location only when that folder exists.
			if (Directory.Exists(TeamElementsLocation))
			{
				dialog.InitialDirectory = TeamElementsLocation;
			}

			if (dialog.Show(Handle))
			{
				TeamElementsLocation = dialog.FileName;

				if (string.IsNullOrWhiteSpace(NameEdit.Text))
				{
					// When the name is blank it takes the folder's last path segment, so
					// `D:\Sync\Team` gives "Team".
					NameEdit.Text = TeamElementsLocation.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).Last();
				}
			}
		}

		/// <summary>
		/// Shows or hides controls based on the selected provider in <see cref="ProviderEdit"/> and Authenticator in <see cref="AuthEdit"/>.
		/// </summary>
		private void ShowHideControls()
		{
			// Every optional field is hidden first and then shown by provider and authenticator.
			// UsernamePassword shows user, password, scopes, client ID and tenant ID. Interactive
			// and IntegratedWindows show only scopes, client ID and tenant ID, while Legacy and
			// NTLM show only user and password.
			string providerType = TeamElementsProviderType;
			string authType = TeamElementsAuthenticator;

			bool showSelectLocation = (providerType == "NetworkShare" || providerType == "ThirdPartySync" || providerType == "OneDrive");
			SelectLocationButton.Visible = showSelectLocation;

			// authentication selector
			AuthLabel.Visible = (providerType == "SharePoint");
			AuthEdit.Visible = (providerType == "SharePoint");

			// fields
			CurrentUserPanel.Visible = false;
			CurrentUserLabel.Visible = false;
			UserLabel.Visible = false;
			UserEdit.Visible = false;
			PasswordEdit.Visible = false;
			PasswordLabel.Visible = false;
			ClientIdEdit.Visible = false;
			ClientIdLabel.Visible = false;
			TenantIdEdit.Visible = false;
			TenantIdLabel.Visible = false;
			ScopesEdit.Visible = false;
			ScopesLabel.Visible = false;

			if (providerType == "SharePoint")
			{
				if (authType == "UsernamePassword" || authType == "Legacy" || authType == "NTLM")
				{
					UserLabel.Visible = true;
					UserEdit.Visible = true;
					PasswordEdit.Visible = true;
					PasswordLabel.Visible = true;
				}
				if (authType != "Legacy" && authType != "NTLM")
				{
					ClientIdEdit.Visible = true;
					ClientIdLabel.Visible = true;
					TenantIdEdit.Visible = true;
					TenantIdLabel.Visible = true;
					ScopesEdit.Visible = true;
					ScopesLabel.Visible = true;
				}
				// The current-user row appears only when editing an Interactive SharePoint
				// location that has a cached username; the log-off button is hidden when the
				// provider's useUPN attribute is "1".
				if (editing && authType == "Interactive")
				{
					var cur = (thisTeamElementsLocation.Provider as SharePointProvider);
					if (cur != null)
					{
						string user = MsalAuthenticator.GetCurrentUsername(cur.AccountIdPath);
						if (!string.IsNullOrEmpty(user))
						{
							CurrentUserDisplayLabel.Text = user;
							LogOutButton.Visible = cur.GetAttribute("useUPN") != "1";
							CurrentUserPanel.Visible = true;
							CurrentUserLabel.Visible = true;
						}
					}
				}
			}

			// templates have policies that disable inputs
			SetEnabledStatus(ClientIdEdit, "clientId");
			SetEnabledStatus(TenantIdEdit, "tenantId");
			SetEnabledStatus(ScopesEdit, "scopes");

			SetEnabledStatus(LocationEdit, "location");
			SetEnabledStatus(UserEdit, "username");
			SetEnabledStatus(PasswordEdit, "password");
			// A list with one authenticator or none is always locked; otherwise the template's
			// authTypePolicy decides.
			if (AuthEdit.Properties.Items.Count <= 1)
			{
				AuthEdit.Enabled = false;
			}
			else
			{
				SetEnabledStatus(AuthEdit, "authType");
			}

			// With the select button shown, the location box takes NameEdit's margin, which
			// includes a 40-pixel right margin that leaves room for the button; otherwise it takes
			// UserEdit's margin.
			LocationEdit.Margin = showSelectLocation ? NameEdit.Margin : UserEdit.Margin;

			// The invisible EndOfTableLabel marks the table's last row, so its Y position measures
			// the height of the rows still visible.
			ClientSize = new Size(ClientSize.Width, EndOfTableLabel.Location.Y + TablePanel.Top + ButtonPanel.Height + ButtonPanel.Margin.Vertical);
		}

		/// <summary>
		/// Sets enabled status for a given control.
		/// Some Team Elements templates have policies that disable inputs
		/// </summary>
		/// <param name="c">Control.</param>
		/// <param name="name">Policy name and attribute on template</param>
		private void SetEnabledStatus(Control c, string name)
		{
			// A template attribute named after the field plus "Policy", such as "clientIdPolicy",
			// set to "1" locks the field; any other value leaves it editable.
			c.Enabled = GetAttributeOfSelectedTemplate(name + "Policy") != "1";
		}

		private void AuthenticationEdit_SelectedValueChanged(object sender, EventArgs e)
		{
			ShowHideControls();
		}

		#endregion

		/// <summary>
		/// Expects xTeamElements to already contain a provider child; both the new element and the
		/// edited location's element satisfy this.
		/// </summary>
		private void ApplyAttributes(XmlElement xTeamElements)
		{
			xTeamElements.SetAttribute("name", TeamElementsName);

			XmlElement xProvider = (XmlElement)xTeamElements.SelectSingleNode("./provider");
			xProvider.SetAttribute("templateId", GetAttributeOfSelectedTemplate("id"));
			UpdateProviderAttribute("type", ProviderEdit, TeamElementsProviderType, xProvider);
			UpdateProviderAttribute("location", LocationEdit, TeamElementsLocation, xProvider);
			UpdateProviderAttribute("authType", AuthEdit, TeamElementsAuthenticator, xProvider);
			UpdateProviderAttribute("username", UserEdit, TeamElementsUsername, xProvider);
			UpdateProviderAttribute("password", PasswordEdit, TeamElementsPassword, xProvider);
			UpdateProviderAttribute("scopes", ScopesEdit, TeamElementsScopes, xProvider);
			UpdateProviderAttribute("clientId", ClientIdEdit, TeamElementsClientId, xProvider);
			UpdateProviderAttribute("tenantId", TenantIdEdit, TeamElementsTenantId, xProvider);
		}

		private void UpdateProviderAttribute(string attributeName, Control control, string value, XmlElement xProvider)
		{
			// A field hidden at click time or locked by policy has its attribute removed.
			// ProviderEdit is disabled when editing or when only one template exists, so in those
			// cases "type" is removed too.
			if ((bool)control.Tag && control.Enabled)
			{
				xProvider.SetAttribute(attributeName, value);
			}
			else
			{
				xProvider.RemoveAttribute(attributeName);
			}
		}

		private void LogOutButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Signs out of the edited SharePoint location and drops its client so the next
				// access creates a new one; errors are logged, not shown.
				var cur = (thisTeamElementsLocation.Provider as SharePointProvider);
				if (cur != null)
				{
					((SharePointClient)cur.Client).LogOut();
					cur.Client = null; // will be recreated when accessed
					ShowHideControls(); // This will clear CurrentUserPanel
				}
			}
			catch (Exception ex)
			{
				UiHelpers.LogError(ex);
			}
		}

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The TablePanel rows are, in order: name, provider, location, authenticator, current
		/// user, username, password, scopes, client ID and tenant ID, with EndOfTableLabel in the
		/// last row as a height marker. SelectLocationButton sits on the form itself next to the
		/// location row, and Shown is wired here to take the initial-value snapshot.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResources = new ComponentResourceManager(typeof(TeamElementsForm));
			ButtonPanel = new FlowLayoutPanel();
			CloseButton = new SimpleButton();
			OkButton = new SimpleButton();
			Logo = new PictureBox();
			TablePanel = new TableLayoutPanel();
			LocationEdit = new TextEdit();
			ProviderEdit = new ComboBoxEdit();
			AuthEdit = new ComboBoxEdit();
			CurrentUserPanel = new FlowLayoutPanel();
			CurrentUserDisplayLabel = new LabelControl();
			LogOutButton = new SimpleButton();
			NameLabel = new LabelControl();
			LocationLabel = new LabelControl();
			ProviderLabel = new LabelControl();
			NameEdit = new TextEdit();
			AuthLabel = new LabelControl();
			TenantIdLabel = new LabelControl();
			TenantIdEdit = new TextEdit();
			ClientIdEdit = new TextEdit();
			ScopesEdit = new TextEdit();
			PasswordEdit = new TextEdit();
			UserEdit = new TextEdit();
			ClientIdLabel = new LabelControl();
			ScopesLabel = new LabelControl();
			PasswordLabel = new LabelControl();
			UserLabel = new LabelControl();
			CurrentUserLabel = new LabelControl();
			EndOfTableLabel = new Label();
			SelectLocationButton = new SimpleButton();
			ButtonPanel.SuspendLayout();
			((ISupportInitialize)Logo).BeginInit();
			TablePanel.SuspendLayout();
			((ISupportInitialize)LocationEdit.Properties).BeginInit();
			((ISupportInitialize)ProviderEdit.Properties).BeginInit();
			((ISupportInitialize)AuthEdit.Properties).BeginInit();
			CurrentUserPanel.SuspendLayout();
			((ISupportInitialize)NameEdit.Properties).BeginInit();
			((ISupportInitialize)TenantIdEdit.Properties).BeginInit();
			((ISupportInitialize)ClientIdEdit.Properties).BeginInit();
			((ISupportInitialize)ScopesEdit.Properties).BeginInit();
			((ISupportInitialize)PasswordEdit.Properties).BeginInit();
			((ISupportInitialize)UserEdit.Properties).BeginInit();
			SuspendLayout();
			//
			// ButtonPanel
			//
			ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ButtonPanel.BackColor = Color.Transparent;
			ButtonPanel.Controls.Add(CloseButton);
			ButtonPanel.Controls.Add(OkButton);
			ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
			ButtonPanel.Location = new Point(13, 304);
			ButtonPanel.Margin = new Padding(0, 10, 0, 10);
			ButtonPanel.Name = "ButtonPanel";
			ButtonPanel.Size = new Size(564, 23);
			ButtonPanel.TabIndex = 15;
			//
			// CloseButton
			//
			CloseButton.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			CloseButton.Appearance.Options.UseFont = true;
			CloseButton.DialogResult = DialogResult.Cancel;
			CloseButton.Location = new Point(499, 0);
			CloseButton.Margin = new Padding(10, 0, 3, 0);
			CloseButton.Name = "CloseButton";
			CloseButton.Size = new Size(62, 23);
			CloseButton.TabIndex = 11;
			CloseButton.Text = "&Cancel";
			CloseButton.Click += new EventHandler(CloseButton_Click);
			//
			// OkButton
			//
			OkButton.Location = new Point(389, 0);
			OkButton.Margin = new Padding(10, 0, 0, 0);
			OkButton.Name = "OkButton";
			OkButton.Size = new Size(100, 23);
			OkButton.TabIndex = 10;
			OkButton.Text = "&OK";
			OkButton.Click += new EventHandler(OkButton_Click);
			//
			// Logo
			//
			Logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			Logo.Image = Properties.Resources.Logo32;
			Logo.Location = new Point(542, 16);
			Logo.Margin = new Padding(0);
			Logo.Name = "Logo";
			Logo.Size = new Size(32, 32);
			Logo.SizeMode = PictureBoxSizeMode.StretchImage;
			Logo.TabIndex = 17;
			Logo.TabStop = false;
			//
			// TablePanel
			//
			TablePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			TablePanel.ColumnCount = 2;
			TablePanel.ColumnStyles.Add(new ColumnStyle());
			TablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			TablePanel.Controls.Add(LocationEdit, 1, 2);
			TablePanel.Controls.Add(ProviderEdit, 1, 1);
			TablePanel.Controls.Add(AuthEdit, 1, 3);
			TablePanel.Controls.Add(CurrentUserPanel, 1, 4);
			TablePanel.Controls.Add(NameLabel, 0, 0);
			TablePanel.Controls.Add(LocationLabel, 0, 2);
			TablePanel.Controls.Add(ProviderLabel, 0, 1);
			TablePanel.Controls.Add(NameEdit, 1, 0);
			TablePanel.Controls.Add(AuthLabel, 0, 3);
			TablePanel.Controls.Add(TenantIdLabel, 0, 12);
			TablePanel.Controls.Add(TenantIdEdit, 1, 12);
			TablePanel.Controls.Add(ClientIdEdit, 1, 8);
			TablePanel.Controls.Add(ScopesEdit, 1, 7);
			TablePanel.Controls.Add(PasswordEdit, 1, 6);
			TablePanel.Controls.Add(UserEdit, 1, 5);
			TablePanel.Controls.Add(ClientIdLabel, 0, 8);
			TablePanel.Controls.Add(ScopesLabel, 0, 7);
			TablePanel.Controls.Add(PasswordLabel, 0, 6);
			TablePanel.Controls.Add(UserLabel, 0, 5);
			TablePanel.Controls.Add(CurrentUserLabel, 0, 4);
			TablePanel.Controls.Add(EndOfTableLabel, 1, 13);
			TablePanel.Location = new Point(13, 13);
			TablePanel.Name = "TablePanel";
			TablePanel.RowCount = 14;
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle());
			TablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			TablePanel.Size = new Size(564, 280);
			TablePanel.TabIndex = 19;
			//
			// LocationEdit
			//
			LocationEdit.Dock = DockStyle.Fill;
			LocationEdit.Location = new Point(83, 55);
			LocationEdit.Name = "LocationEdit";
			LocationEdit.Size = new Size(478, 20);
			LocationEdit.TabIndex = 2;
			//
			// ProviderEdit
			//
			ProviderEdit.Dock = DockStyle.Fill;
			ProviderEdit.Location = new Point(83, 29);
			ProviderEdit.Margin = new Padding(3, 3, 40, 3);
			ProviderEdit.Name = "ProviderEdit";
			ProviderEdit.Properties.AllowFocused = false;
			ProviderEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			ProviderEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			ProviderEdit.Size = new Size(441, 20);
			ProviderEdit.TabIndex = 1;
			ProviderEdit.SelectedIndexChanged += new EventHandler(ProviderEdit_SelectedIndexChanged);
			//
			// AuthEdit
			//
			AuthEdit.Dock = DockStyle.Fill;
			AuthEdit.Location = new Point(83, 81);
			AuthEdit.Name = "AuthEdit";
			AuthEdit.Properties.AllowFocused = false;
			AuthEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			AuthEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			AuthEdit.Size = new Size(478, 20);
			AuthEdit.TabIndex = 4;
			AuthEdit.SelectedValueChanged += new EventHandler(AuthenticationEdit_SelectedValueChanged);
			//
			// CurrentUserPanel
			//
			CurrentUserPanel.Controls.Add(CurrentUserDisplayLabel);
			CurrentUserPanel.Controls.Add(LogOutButton);
			CurrentUserPanel.Dock = DockStyle.Fill;
			CurrentUserPanel.Location = new Point(80, 104);
			CurrentUserPanel.Margin = new Padding(0);
			CurrentUserPanel.Name = "CurrentUserPanel";
			CurrentUserPanel.Size = new Size(484, 26);
			CurrentUserPanel.TabIndex = 28;
			//
			// CurrentUserDisplayLabel
			//
			CurrentUserDisplayLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			CurrentUserDisplayLabel.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			CurrentUserDisplayLabel.Location = new Point(3, 6);
			CurrentUserDisplayLabel.Margin = new Padding(3, 6, 3, 3);
			CurrentUserDisplayLabel.Name = "CurrentUserDisplayLabel";
			CurrentUserDisplayLabel.Size = new Size(99, 13);
			CurrentUserDisplayLabel.TabIndex = 29;
			CurrentUserDisplayLabel.Text = "Current User Display";
			//
			// LogOutButton
			//
			LogOutButton.Location = new Point(111, 3);
			LogOutButton.Margin = new Padding(6, 3, 0, 0);
			LogOutButton.Name = "LogOutButton";
			LogOutButton.Size = new Size(150, 20);
			LogOutButton.TabIndex = 11;
			LogOutButton.Text = "Log Off";
			LogOutButton.Click += new EventHandler(LogOutButton_Click);
			//
			// NameLabel
			//
			NameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			NameLabel.Location = new Point(43, 6);
			NameLabel.Margin = new Padding(0, 6, 10, 3);
			NameLabel.Name = "NameLabel";
			NameLabel.Size = new Size(27, 13);
			NameLabel.TabIndex = 9;
			NameLabel.Text = "Name";
			//
			// LocationLabel
			//
			LocationLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LocationLabel.Location = new Point(30, 58);
			LocationLabel.Margin = new Padding(0, 6, 10, 3);
			LocationLabel.Name = "LocationLabel";
			LocationLabel.Size = new Size(40, 13);
			LocationLabel.TabIndex = 9;
			LocationLabel.Text = "Location";
			//
			// ProviderLabel
			//
			ProviderLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ProviderLabel.Location = new Point(30, 32);
			ProviderLabel.Margin = new Padding(0, 6, 10, 3);
			ProviderLabel.Name = "ProviderLabel";
			ProviderLabel.Size = new Size(40, 13);
			ProviderLabel.TabIndex = 9;
			ProviderLabel.Text = "Provider";
			//
			// NameEdit
			//
			NameEdit.Dock = DockStyle.Fill;
			NameEdit.Location = new Point(83, 3);
			NameEdit.Margin = new Padding(3, 3, 40, 3);
			NameEdit.Name = "NameEdit";
			NameEdit.Size = new Size(441, 20);
			NameEdit.TabIndex = 0;
			//
			// AuthLabel
			//
			AuthLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			AuthLabel.Location = new Point(0, 84);
			AuthLabel.Margin = new Padding(0, 6, 10, 3);
			AuthLabel.Name = "AuthLabel";
			AuthLabel.Size = new Size(70, 13);
			AuthLabel.TabIndex = 21;
			AuthLabel.Text = "Authentication";
			//
			// TenantIdLabel
			//
			TenantIdLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			TenantIdLabel.Location = new Point(22, 240);
			TenantIdLabel.Margin = new Padding(0, 6, 10, 3);
			TenantIdLabel.Name = "TenantIdLabel";
			TenantIdLabel.Size = new Size(48, 13);
			TenantIdLabel.TabIndex = 25;
			TenantIdLabel.Text = "Tenant ID";
			//
			// TenantIdEdit
			//
			TenantIdEdit.Dock = DockStyle.Fill;
			TenantIdEdit.Location = new Point(83, 237);
			TenantIdEdit.Name = "TenantIdEdit";
			TenantIdEdit.Size = new Size(478, 20);
			TenantIdEdit.TabIndex = 9;
			//
			// ClientIdEdit
			//
			ClientIdEdit.Dock = DockStyle.Fill;
			ClientIdEdit.Location = new Point(83, 211);
			ClientIdEdit.Name = "ClientIdEdit";
			ClientIdEdit.Size = new Size(478, 20);
			ClientIdEdit.TabIndex = 8;
			//
			// ScopesEdit
			//
			ScopesEdit.Dock = DockStyle.Fill;
			ScopesEdit.Location = new Point(83, 185);
			ScopesEdit.Name = "ScopesEdit";
			ScopesEdit.Size = new Size(478, 20);
			ScopesEdit.TabIndex = 7;
			//
			// PasswordEdit
			//
			PasswordEdit.Dock = DockStyle.Fill;
			PasswordEdit.Location = new Point(83, 159);
			PasswordEdit.Name = "PasswordEdit";
			PasswordEdit.Properties.PasswordChar = '●';
			PasswordEdit.Size = new Size(478, 20);
			PasswordEdit.TabIndex = 6;
			//
			// UserEdit
			//
			UserEdit.Dock = DockStyle.Fill;
			UserEdit.Location = new Point(83, 133);
			UserEdit.Name = "UserEdit";
			UserEdit.Size = new Size(478, 20);
			UserEdit.TabIndex = 5;
			//
			// ClientIdLabel
			//
			ClientIdLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ClientIdLabel.Location = new Point(29, 214);
			ClientIdLabel.Margin = new Padding(0, 6, 10, 3);
			ClientIdLabel.Name = "ClientIdLabel";
			ClientIdLabel.Size = new Size(41, 13);
			ClientIdLabel.TabIndex = 26;
			ClientIdLabel.Text = "Client ID";
			//
			// ScopesLabel
			//
			ScopesLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ScopesLabel.Location = new Point(36, 188);
			ScopesLabel.Margin = new Padding(0, 6, 10, 3);
			ScopesLabel.Name = "ScopesLabel";
			ScopesLabel.Size = new Size(34, 13);
			ScopesLabel.TabIndex = 24;
			ScopesLabel.Text = "Scopes";
			//
			// PasswordLabel
			//
			PasswordLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			PasswordLabel.Location = new Point(24, 162);
			PasswordLabel.Margin = new Padding(0, 6, 10, 3);
			PasswordLabel.Name = "PasswordLabel";
			PasswordLabel.Size = new Size(46, 13);
			PasswordLabel.TabIndex = 9;
			PasswordLabel.Text = "Password";
			//
			// UserLabel
			//
			UserLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			UserLabel.Location = new Point(22, 136);
			UserLabel.Margin = new Padding(0, 6, 10, 3);
			UserLabel.Name = "UserLabel";
			UserLabel.Size = new Size(48, 13);
			UserLabel.TabIndex = 9;
			UserLabel.Text = "Username";
			//
			// CurrentUserLabel
			//
			CurrentUserLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			CurrentUserLabel.Location = new Point(8, 110);
			CurrentUserLabel.Margin = new Padding(0, 6, 10, 3);
			CurrentUserLabel.Name = "CurrentUserLabel";
			CurrentUserLabel.Size = new Size(62, 13);
			CurrentUserLabel.TabIndex = 27;
			CurrentUserLabel.Text = "Current User";
			//
			// EndOfTableLabel
			//
			EndOfTableLabel.AutoSize = true;
			EndOfTableLabel.Location = new Point(80, 260);
			EndOfTableLabel.Margin = new Padding(0);
			EndOfTableLabel.Name = "EndOfTableLabel";
			EndOfTableLabel.Size = new Size(0, 13);
			EndOfTableLabel.TabIndex = 29;
			//
			// SelectLocationButton
			//
			SelectLocationButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			SelectLocationButton.Location = new Point(542, 68);
			SelectLocationButton.Margin = new Padding(3, 3, 0, 3);
			SelectLocationButton.Name = "SelectLocationButton";
			SelectLocationButton.Size = new Size(32, 20);
			SelectLocationButton.TabIndex = 3;
			SelectLocationButton.Text = "...";
			SelectLocationButton.Click += new EventHandler(SelectLocationButton_Click);
			//
			// TeamElementsForm
			//
			AcceptButton = OkButton;
			Appearance.BackColor = Color.White;
			Appearance.Options.UseBackColor = true;
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			CancelButton = CloseButton;
			ClientSize = new Size(590, 338);
			Controls.Add(ButtonPanel);
			Controls.Add(SelectLocationButton);
			Controls.Add(Logo);
			Controls.Add(TablePanel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)componentResources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TeamElementsForm";
			Padding = new Padding(10);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Team Elements Location";
			Shown += new EventHandler(TeamElementsForm_Shown);
			ButtonPanel.ResumeLayout(false);
			((ISupportInitialize)Logo).EndInit();
			TablePanel.ResumeLayout(false);
			TablePanel.PerformLayout();
			((ISupportInitialize)LocationEdit.Properties).EndInit();
			((ISupportInitialize)ProviderEdit.Properties).EndInit();
			((ISupportInitialize)AuthEdit.Properties).EndInit();
			CurrentUserPanel.ResumeLayout(false);
			CurrentUserPanel.PerformLayout();
			((ISupportInitialize)NameEdit.Properties).EndInit();
			((ISupportInitialize)TenantIdEdit.Properties).EndInit();
			((ISupportInitialize)ClientIdEdit.Properties).EndInit();
			((ISupportInitialize)ScopesEdit.Properties).EndInit();
			((ISupportInitialize)PasswordEdit.Properties).EndInit();
			((ISupportInitialize)UserEdit.Properties).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
