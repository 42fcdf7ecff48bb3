/*
 * Holds shared settings: product and contact strings, brand colours, UI grid and icon sizes, XML
 * file names and form padding.
 */
using System.Drawing;

namespace telteZo.Core {

	public static class Constants {

		/// <summary>
		/// Because these are const, their values are copied into callers at build time, so changing
		/// one needs every user rebuilt.
		/// </summary>
		public const string ProductName = "Sample Slide Toolkit";
		public const string CompanyName = "Sample Software Ltd";

		public const string UrlWebsite = "https://www.vendor.example/";
		public const string UrlShop = "https://www.vendor.example/shop";
		public const string UrlPrivacyPolicy = "https://www.vendor.example/privacy";
		public const string UrlFaq = "https://www.vendor.example/faq";
		public const string UrlTutorials = "https://www.vendor.example/tutorials";
		public const string UrlWebinar = "https://www.vendor.example/webinar";
		public const string UrlCustomization = "https://www.vendor.example/powerpoint/customization";
		public const string UrlActivate = "https://www.vendor.example/activate/?i=";

		public const string EmailInfo = "info@vendor.example";
		public const string EmailSupport = "support@vendor.example";
		public const string EmailFeedback = "feedback@vendor.example";

		/// <summary>
		/// These are static readonly rather than const, since Color cannot be a compile-time
		/// constant.
		/// </summary>
		public static readonly Color CORPORATE_RED = Color.FromArgb(192, 42, 38);
		public static readonly Color CORPORATE_GRAY = Color.FromArgb(161, 161, 161);

		public const int GridSize = 22;
		/// <summary>
		/// This stays derived from GridSize (16 now), so resizing the grid keeps the same margin.
		/// </summary>
		public const int IconSize = GridSize - 6;
		// 3 pixel distance on all sides

		public const string UI_XML = "UI.xml";
		public const string TEMPLATES_XML = "Templates.xml";

		// 10 pixel distance from form frame (has nothing to do with the form.padding property)
		public const int PADDING = 10;

	}

}
