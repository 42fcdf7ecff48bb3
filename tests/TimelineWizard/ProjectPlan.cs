using System.IO;

namespace Tests.TimelineWizard
{
    /// <summary>
    /// A style's ProjectPlan.xml for the tests: March to May 2024, months and weeks shown, the
    /// four columns, one layout whose canvas is at (50, 120, 600, 300); it belongs to the style "TL".
    /// </summary>
    public static class ProjectPlan
    {
        /// <summary>
        /// Tests add holidays by replacing the exact text "&lt;holidays /&gt;". They also read the
        /// canvas position, the 1 March start and the colours #ed7d31 and #dddddd, so those parts
        /// must stay as they are. The projectplan's layoutId matches the id of the one layout.
        /// </summary>
        public const string Xml = @"<rendavo>
  <projectplan layoutId=""std"">
    <settings start=""2024-03-01"" end=""2024-05-31"" culture=""en"" headingsFontSize=""10"" elementSize=""8"">
      <columns>
        <column type=""1"" label=""Activity"" visible=""1"" fontSize=""10"" />
        <column type=""2"" label=""Calendar"" visible=""1"" />
        <column type=""3"" label=""Responsible"" visible=""1"" fontSize=""10"" />
        <column type=""4"" label=""Comment"" visible=""1"" fontSize=""10"" />
      </columns>
      <calendar weekendFormat=""2"" weekendDays=""96"">
        <rows>
          <row type=""1"" visible=""0"" />
          <row type=""2"" visible=""0"" />
          <row type=""3"" visible=""0"" />
          <row type=""4"" visible=""1"" format=""3"" />
          <row type=""5"" visible=""1"" format=""5"" />
          <row type=""6"" visible=""0"" />
        </rows>
        <holidays />
      </calendar>
    </settings>
  </projectplan>
  <layouts>
    <layout id=""std"" name=""Standard"">
      <standard><fill foreColor=""#ffffff"" /><line foreColor=""#000000"" /></standard>
      <canvas><position left=""50"" top=""120"" width=""600"" height=""300"" /></canvas>
      <colors><color value=""#4472c4"" /><color value=""#ed7d31"" /></colors>
      <intervalshades><colors><color value=""#dddddd"" /></colors></intervalshades>
      <columns>
        <column type=""1""><heading><font size=""10"" /></heading><font size=""10"" /></column>
        <column type=""2""><heading><font size=""10"" /></heading><font size=""10"" /></column>
        <column type=""3""><heading><font size=""10"" /></heading><font size=""10"" /></column>
        <column type=""4""><heading><font size=""10"" /></heading><font size=""10"" /></column>
      </columns>
      <rows><shades><fill foreColor=""#eeeeee"" /></shades></rows>
      <calendar>
        <rows><row type=""1""><font size=""8"" /></row><row type=""2""><font size=""8"" /></row><row type=""3""><font size=""8"" /></row><row type=""4""><font size=""8"" /></row><row type=""5""><font size=""8"" /></row><row type=""6""><font size=""8"" /></row></rows>
        <elements>
          <element type=""1"" autoShapeType=""1""><fill foreColor=""#4472c4"" /></element>
          <element type=""5"" autoShapeType=""4""><fill foreColor=""#ed7d31"" /></element>
        </elements>
        <weekendShades offset1=""0"" offset2=""0"" />
        <holidayShades offset1=""0"" offset2=""0"" />
        <separators minDistance=""4"" />
      </calendar>
    </layout>
  </layouts>
</rendavo>";

        /// <summary>
        /// The folder name matches the folder attribute of both styles below.
        /// </summary>
        private static string Folder => System.IO.Path.Combine(ProgramFolder.Customization, "TL");

        /// <summary>
        /// Adds the styles "TL" and "TL2" (both in the folder TL, which holds this plan) to the
        /// loaded styles.
        /// </summary>
        public static void Install()
        {
            // Runs before every test, so the plan is written again; a test that deleted or rewrote
            // it leaves nothing behind for the next one.
            Directory.CreateDirectory(Folder);
            File.WriteAllText(System.IO.Path.Combine(Folder, "ProjectPlan.xml"), Xml);
            var doc = new System.Xml.XmlDocument();
            // Both styles use the same folder and plan and differ only in id. A test uses this to
            // switch a timeline from TL to TL2.
            doc.LoadXml("<styles><style id=\"TL\" name=\"Timeline\" folder=\"TL\" layoutIndex=\"1\" /><style id=\"TL2\" name=\"Timeline 2\" folder=\"TL\" layoutIndex=\"1\" /></styles>");
            foreach (System.Xml.XmlElement xStyle in doc.DocumentElement.ChildNodes)
                telteZo.Styles.StyleManager.Styles[xStyle.GetAttribute("id")] = new telteZo.Styles.Style(xStyle, false);
        }

        /// <summary>
        /// Directory.Delete throws when the folder is missing, so Install must have run first. The
        /// folder goes with everything in it.
        /// </summary>
        public static void Uninstall()
        {
            telteZo.Styles.StyleManager.Styles.Remove("TL");
            telteZo.Styles.StyleManager.Styles.Remove("TL2");
            Directory.Delete(Folder, true);
        }
    }
}
