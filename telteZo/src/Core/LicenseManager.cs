using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using telteZo.Forms;
using telteZo.Helpers;

namespace telteZo.Core
{
    /// <summary>
    /// Holds the licence data and decides the licence status. The status comes only from an
    /// activation record issued by the licence server (online through <see cref="Activate"/> or
    /// pasted by the user in <see cref="OfflineActivation"/>); without one the installation stays
    /// <see cref="Status.NewInstallation"/>.
    /// An activation record is encrypted text that decrypts to "identity;expiration;start"
    /// (dates as yyyy-MM-dd), where identity is this computer, domain and user.
    /// </summary>
    public static class LicenseManager
    {
        private const string SERVICE_ACTIVATE = "activate";
        private const string LICENSE_DATA = "licenseData";
        private const string TRIAL_INSTALL = "trialInstall";

        public enum Status
        {
            NewInstallation,
            TrialInstallation,
            LicenseValid,
            LicenseExpired,
            EntryNotValid,
            IdNotValid,
            LicenseDisabled,
            Unauthorized,
            LicensePending,
            Outdated,
            LicenseRestricted
        }

        /// <summary>
        /// Product number sent with the usage data.
        /// </summary>
        public const int Product = 1;

        public static Status LicenseStatus { get; private set; } = Status.NewInstallation;

        public static string LicenseKey { get; set; } = "";
        public static string LicenseUser { get; set; } = "";
        public static string LicenseOrg { get; set; } = "";
        public static string LicenseEmail { get; set; } = "";

        public static bool LicenseKeyPolicy => Settings.IsPolicy("licenseKey");
        public static bool LicenseUserPolicy => Settings.IsPolicy("licenseUser");
        public static bool LicenseOrgPolicy => Settings.IsPolicy("licenseOrg");
        public static bool LicenseEmailPolicy => Settings.IsPolicy("licenseEmail");

        /// <summary>
        /// A licence key handed out with the installation (Program.xml) for the whole company.
        /// </summary>
        public static bool CorporateLicense => Settings.ReadProgram("licenseKey", "", true).Length > 0;

        /// <summary>
        /// <see cref="DateTime.MinValue"/> while no activation record is stored.
        /// </summary>
        public static DateTime ExpirationDate { get; private set; } = DateTime.MinValue;
        public static DateTime StartDate { get; private set; } = DateTime.MinValue;

        public static string OutdatedLink { get; private set; } = "";
        public static string RestrictedEdition { get; private set; } = "";
        public static string RestrictedLink { get; private set; } = "";

        public static string ProductVersion => typeof(LicenseManager).Assembly.GetName().Version.ToString();
        public static string OfficeVersion { get; private set; } = "";
        public static string WindowsVersion => $"{Environment.OSVersion.VersionString} ({(Environment.Is64BitOperatingSystem ? "64" : "32")}-bit)";

        public static string ComputerName => Environment.MachineName;
        public static string DomainName => Environment.UserDomainName;
        public static string UserName => Environment.UserName;
        public static string HashedComputerName => Hash(ComputerName);
        public static string HashedDomainName => Hash(DomainName);
        public static string HashedUserName => Hash(UserName);

        /// <summary>
        /// The e-mail address of the Microsoft 365 account signed in to Office, or empty.
        /// </summary>
        public static string Microsoft365 { get; private set; } = "";

        /// <summary>
        /// Installed in a folder outside the user's profile, so only an MSI can update it.
        /// </summary>
        public static bool AllUsers => !Paths.Program.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Form-encoded description of this installation, the start of every body sent to the
        /// vendor's services. Names are hashed where the settings ask for it.
        /// </summary>
        public static string UserData
        {
            get
            {
                var data = new StringBuilder();
                data.Append("product=").Append(Product);
                data.Append("&productVersion=").Append(WebHelpers.UrlEncode(ProductVersion));
                data.Append("&officeVersion=").Append(WebHelpers.UrlEncode(OfficeVersion));
                data.Append("&windowsVersion=").Append(WebHelpers.UrlEncode(WindowsVersion));
                data.Append("&computerName=").Append(WebHelpers.UrlEncode(Settings.Read("hashComputerName", false) ? HashedComputerName : ComputerName));
                data.Append("&domainName=").Append(WebHelpers.UrlEncode(Settings.Read("hashDomainName", false) ? HashedDomainName : DomainName));
                data.Append("&userName=").Append(WebHelpers.UrlEncode(Settings.Read("hashUserName", false) ? HashedUserName : UserName));
                data.Append("&licenseKey=").Append(WebHelpers.UrlEncode(LicenseKey));
                data.Append("&licenseUser=").Append(WebHelpers.UrlEncode(LicenseUser));
                data.Append("&licenseOrg=").Append(WebHelpers.UrlEncode(LicenseOrg));
                data.Append("&licenseEmail=").Append(WebHelpers.UrlEncode(LicenseEmail));
                data.Append("&culture=").Append(UiHelpers.CurrentCultureName);
                return data.ToString();
            }
        }

        /// <summary>
        /// Reads the licence settings and the stored activation record and sets the status.
        /// Needs no PowerPoint, so the sync program calls it as well.
        /// </summary>
        public static void InitializeFast()
        {
            LicenseKey = Settings.Read("licenseKey", "");
            LicenseUser = Settings.Read("licenseUser", "");
            LicenseOrg = Settings.Read("licenseOrg", "");
            LicenseEmail = Settings.Read("licenseEmail", "");
            Evaluate();
        }

        /// <summary>
        /// Collects the facts that take longer to find: the Office version and account.
        /// </summary>
        public static void InitializeSlow()
        {
            try
            {
                OfficeVersion = PowerPointHelpers.PptApp != null ? $"PowerPoint {PowerPointHelpers.FullVersion}" : "";
                using (var identities = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\16.0\Common\Identity\Identities"))
                {
                    Microsoft365 = identities?.GetSubKeyNames()
                        .Select(name => identities.OpenSubKey(name)?.GetValue("EmailAddress") as string)
                        .FirstOrDefault(email => !string.IsNullOrWhiteSpace(email)) ?? "";
                }
            }
            catch (Exception ex)
            {
                UiHelpers.LogError(ex);
            }
        }

        /// <summary>
        /// Asks the licence server to activate this installation.
        /// </summary>
        /// <returns>The server's verdict (valid, invalid, expired, disabled, unauthorized, pending,
        /// outdated, restricted), <c>null</c> when no response came, or the unexpected reply.</returns>
        public static string Activate(bool trial, bool silent)
        {
            var reply = WebHelpers.HttpPost(SERVICE_ACTIVATE, UserData + (trial ? "&trial=1" : ""), silent);
            if (reply == null)
            {
                return null;
            }

            // The first line is the verdict; the lines after it carry its data: the activation
            // record (valid), the start date (pending), a link (outdated), or the edition and a
            // link (restricted).
            var lines = reply.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var data = lines.Skip(1).ToArray();
            switch (lines[0])
            {
                case "valid":
                    if (data.Length < 1 || !SetExpirationDate(data[0]))
                    {
                        return reply;
                    }
                    SetTrialInstallFlag(trial);
                    break;
                case "invalid":
                    break;
                case "expired":
                    LicenseStatus = Status.LicenseExpired;
                    break;
                case "disabled":
                    LicenseStatus = Status.LicenseDisabled;
                    break;
                case "unauthorized":
                    LicenseStatus = Status.Unauthorized;
                    break;
                case "pending":
                    StartDate = data.Length > 0 ? ParseDate(data[0]) : DateTime.MinValue;
                    LicenseStatus = Status.LicensePending;
                    break;
                case "outdated":
                    OutdatedLink = data.Length > 0 ? data[0] : "";
                    LicenseStatus = Status.Outdated;
                    break;
                case "restricted":
                    RestrictedEdition = data.Length > 0 ? data[0] : "";
                    RestrictedLink = data.Length > 1 ? data[1] : "";
                    LicenseStatus = Status.LicenseRestricted;
                    break;
                default:
                    return reply;
            }

            return lines[0];
        }

        /// <summary>
        /// Lets the user activate by exchanging data with the vendor's website by hand.
        /// </summary>
        public static void ActivateOffline(bool trial)
        {
            using (var form = new OfflineActivation(trial))
            {
                PowerPointHelpers.CenterForm(form);
                form.ShowDialog(PowerPointHelpers.IWin32Window());
            }
        }

        /// <summary>
        /// Checks the form of a key as the activation form asks for it (0000-0000-0000-0000);
        /// whether the key is genuine only the licence server knows.
        /// </summary>
        public static bool ValidateLicenseKey(string licenseKey)
        {
            return licenseKey != null && Regex.IsMatch(licenseKey, @"^\d{4}-\d{4}-\d{4}-\d{4}$");
        }

        /// <summary>
        /// Whether an activation record's identity is this computer, domain and user, given
        /// plainly or hashed ("computer\domain\user").
        /// </summary>
        public static bool CheckComputerDomainUser(string identity)
        {
            return string.Equals(identity, $"{ComputerName}\\{DomainName}\\{UserName}", StringComparison.OrdinalIgnoreCase)
                || string.Equals(identity, $"{HashedComputerName}\\{HashedDomainName}\\{HashedUserName}", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Stores an activation record and takes its dates.
        /// </summary>
        /// <returns><c>false</c> if the record is not a valid one for this user; nothing is stored then.</returns>
        public static bool SetExpirationDate(string activationKey)
        {
            if (!TryDecrypt(activationKey, out var parts) || !CheckComputerDomainUser(parts[0]))
            {
                return false;
            }

            Settings.Write(LICENSE_DATA, activationKey);
            Evaluate();
            return true;
        }

        /// <summary>
        /// Whether the stored activation is a trial (so no further trial is offered).
        /// </summary>
        public static bool GetTrialInstallFlag()
        {
            return Settings.ReadUser(TRIAL_INSTALL, "") == "1";
        }

        public static void SetTrialInstallFlag(bool trial)
        {
            Settings.Write(TRIAL_INSTALL, trial);
            Evaluate();
        }

        /// <summary>
        /// Sets the status from the stored activation record.
        /// </summary>
        private static void Evaluate()
        {
            var record = Settings.ReadUser(LICENSE_DATA, "");
            ExpirationDate = DateTime.MinValue;
            StartDate = DateTime.MinValue;
            if (record.Length == 0)
            {
                LicenseStatus = Status.NewInstallation;
                return;
            }

            if (!TryDecrypt(record, out var parts))
            {
                LicenseStatus = Status.EntryNotValid;
                return;
            }

            if (!CheckComputerDomainUser(parts[0]))
            {
                LicenseStatus = Status.IdNotValid;
                return;
            }

            ExpirationDate = ParseDate(parts[1]);
            StartDate = ParseDate(parts[2]);
            if (DateTime.Today < StartDate)
            {
                LicenseStatus = Status.LicensePending;
            }
            else if (DateTime.Today > ExpirationDate)
            {
                LicenseStatus = Status.LicenseExpired;
            }
            else
            {
                LicenseStatus = GetTrialInstallFlag() ? Status.TrialInstallation : Status.LicenseValid;
            }
        }

        private static bool TryDecrypt(string activationKey, out string[] parts)
        {
            parts = null;
            try
            {
                parts = EncryptionHelpers.Decrypt(activationKey, null).Split(';');
            }
            catch
            {
                return false;
            }

            return parts.Length == 3 && ParseDate(parts[1]) != DateTime.MinValue;
        }

        private static DateTime ParseDate(string value)
        {
            return DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date : DateTime.MinValue;
        }

        private static string Hash(string value)
        {
            using (var sha = SHA256.Create())
            {
                var bytes = sha.ComputeHash(Encoding.UTF8.GetBytes((value ?? "").ToLowerInvariant()));
                return string.Concat(bytes.Select(b => b.ToString("x2")));
            }
        }
    }
}
