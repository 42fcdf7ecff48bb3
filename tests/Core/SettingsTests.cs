using System;
using System.IO;
using System.Xml;
using telteZo.Core;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class SettingsTests
    {
        private readonly CoreFixture fixture;

        public SettingsTests(CoreFixture fixture)
        {
            this.fixture = fixture;
            // The fixture is shared, so each test starts from an empty program settings file.
            fixture.WriteProgramXml("");
        }

        [Fact]
        public void WrittenValuesAreSavedToUserXmlAndReadBack()
        {
            // The kind is UTC so the date compares equal after the round trip.
            var date = new DateTime(2024, 5, 17, 8, 30, 0, DateTimeKind.Utc);
            Settings.Write("testString", "abc");
            Settings.Write("testInt", 42);
            Settings.Write("testBool", true);
            Settings.Write("testFloat", 1.5f);
            Settings.Write("testDate", date);

            // The values are read back after a reload from User.xml, not only from the writes just
            // made.
            Settings.Reload();

            Assert.Equal("abc", Settings.Read("testString", ""));
            Assert.Equal(42, Settings.Read("testInt", 0));
            Assert.True(Settings.Read("testBool", false));
            Assert.Equal(1.5f, Settings.Read("testFloat", 0f));
            Assert.Equal(date, Settings.Read("testDate", DateTime.MinValue));
            var xml = new XmlDocument();
            xml.Load(Path.Combine(fixture.UserFolder, "User.xml"));
            // An integer is stored as its plain digits "42" in the value attribute.
            Assert.Equal("42", ((XmlElement)xml.SelectSingleNode("/rendavo/setting[@name='testInt']")).GetAttribute("value"));
        }

        [Fact]
        public void GenericReadHandsOnToTheTypedReaders()
        {
            Settings.Write("testGenericBool", true);
            Settings.Write("testGenericString", "");

            Assert.True(Settings.Read<bool>("testGenericBool", false));
            // The third argument decides whether an empty stored string counts as missing and
            // yields the fallback.
            Assert.Equal("fallback", Settings.Read<string>("testGenericString", "fallback", true));
            Assert.Equal("", Settings.Read<string>("testGenericString", "fallback", false));
            // Types without a typed reader throw NotSupportedException.
            Assert.Throws<NotSupportedException>(() => Settings.Read<double>("testGenericBool", 0.0));
        }

        [Fact]
        public void ProgramXmlGivesDefaultsThatUserValuesOverride()
        {
            fixture.WriteProgramXml("<setting name=\"testDefault\" value=\"program\"/>");
            // The user value is removed so the program default can show through.
            Settings.Delete("testDefault");

            Assert.Equal("program", Settings.Read("testDefault", "code"));
            Assert.Equal("code", Settings.Read("testMissing", "code"));

            Settings.Write("testDefault", "user");
            Assert.Equal("user", Settings.Read("testDefault", "code"));
        }

        [Fact]
        public void PolicyInProgramXmlLocksTheUserValue()
        {
            Settings.Write("testLocked", "user");
            // With policy="1" the program value wins on Read. ReadUser still returns the value the
            // user stored.
            fixture.WriteProgramXml("<setting name=\"testLocked\" value=\"admin\" policy=\"1\"/>");

            Assert.True(Settings.IsPolicy("testLocked"));
            Assert.Equal("admin", Settings.Read("testLocked", ""));
            Assert.Equal("user", Settings.ReadUser("testLocked", ""));
        }

        [Fact]
        public void ResetRulesOverwriteMatchingUserValuesOnly()
        {
            Settings.Write("testResetA", "old-1");
            Settings.Write("testResetB", "keep");
            // Reset rules match their pattern as a regular expression against the user value.
            // "old-1" matches ^old and becomes "new"; "keep" is left alone.
            fixture.WriteProgramXml(
                "<setting name=\"testResetA\" value=\"\"><reset pattern=\"^old\" value=\"new\"/></setting>" +
                "<setting name=\"testResetB\" value=\"\"><reset pattern=\"^old\" value=\"new\"/></setting>");

            Settings.ResetUserSettings();

            Assert.Equal("new", Settings.ReadUser("testResetA", ""));
            Assert.Equal("keep", Settings.ReadUser("testResetB", ""));
        }
    }
}
