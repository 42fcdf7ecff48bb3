/*
 * Fetches holidays from a web service for the chosen country or region and a year span padded by
 * one year on each side. It merges them into the form's holiday list, skipping duplicate dates,
 * and records what was loaded. The list and the last-update fields change only after the XML reply
 * has been parsed. The form's Dispose override also lives here.
 */
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using telteZo.Helpers;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using telteZo.Resources;

namespace telteZo.Modules.TimelineWizard.Settings {
	public partial class TimelineSettingsForm : DevExpress.XtraEditors.XtraForm {
		private void LoadButton_Click(object sender, EventArgs e) {
			Cursor.Current = Cursors.WaitCursor;
			string url = "http://holidays.example/holidays";
			string country = ((CountryItem)CountryEdit.SelectedItem).Code;
			string region = RegionEdit.Enabled
				? ((RegionItem)RegionEdit.SelectedItem).Code
				: "";
			// A selected region takes precedence over the country, because an empty region code
			// means the region editor is disabled.
			string code = region == "" ? country : region;
			int yearStart = ((DateTime)StartEdit.EditValue).Year;
			int yearEnd = ((DateTime)EndEdit.EditValue).Year;
			// The range is padded by one year on each side, so a start of 2024 and an end of 2025
			// give "2023-2026".
			string years = (yearStart - 1).ToString() + "-" + (yearEnd + 1).ToString();
			CultureInfo culture = ((CultureItem)CultureEdit.EditValue).CultureInfo;
			string parameters = string.Format("code={0}&years={1}&culture={2}",
				code, years, culture.Name);
			SafeXmlDocument xml = new SafeXmlDocument();
			System.Collections.Generic.List<HolidayItem> loadedItems;

			try {
				using (WebClientExt client = new WebClientExt()) {
					client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
					client.Encoding = System.Text.Encoding.UTF8;
					string response = client.UploadString(url, parameters);
					if (string.IsNullOrEmpty(response)) {
						Cursor.Current = Cursors.Default;
						UiHelpers.ShowInformation(resources.GetString("LoadHolidays_NoHolidaysFound"), FormLocation.NearCursor, false);
						return;
					}
					xml.LoadXml(response);
				}
				// If the reply has no root "holidays" element, SelectSingleNode returns null and
				// the resulting exception falls into the catch below.
				loadedItems = xml.SelectSingleNode("holidays").SelectNodes("holiday").Cast<System.Xml.XmlElement>().Select(x => new HolidayItem(x)).ToList();

				
			} catch (Exception ex) {
				Cursor.Current = Cursors.Default;
				UiHelpers.LogError(ex);
				UiHelpers.ShowWarning(resources.GetString("LoadHolidays_Error"), FormLocation.NearCursor);
				return;
			}

			ClearHolidayItems();

			// A re-sort is needed only when items remain after ClearHolidayItems, since the
			// appended items may then break date order.
			bool resortGrid = holidayItems.Count > 0;

			foreach (HolidayItem loadedItem in loadedItems) {
				HolidayItem item = loadedItem;
				// The first item for a date wins, and later ones with the same date are dropped.
				if (!holidayItems.Any(i => i.Date == item.Date))
					holidayItems.Add(item);
			}

			if (resortGrid) {
				var items = holidayItems.ToList();
				holidayItems.Clear();
				foreach (var item in items.OrderBy(i => i.Date))
					holidayItems.Add(item);
			}

			lastUpdateHolidays = DateTime.Now;
			lastUpdateCountry = ((CountryItem)CountryEdit.SelectedItem).Code;
			lastUpdateRegion = RegionEdit.Enabled ? ((RegionItem)RegionEdit.SelectedItem).Code : "";
			lastUpdateYears = years;
			HolidayInfo.Text = GetCountryRegionUpdateText(((DateTime)DateTime.Now), years);

			UpdateHolidayInfoAndWarning(false);
			Cursor.Current = Cursors.Default;
		}
		#region Dispose

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
