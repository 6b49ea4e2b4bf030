/*
 * Checks the XML builders and VeriOku directly, with no server. Each built request is parsed back
 * with XElement, so escaping, order and date format are checked by value. The "100" answer for
 * rejected input is pinned for each way it can arise.
 */
using ComApi.ClassProject.Classes;
using ComApi.ClassProject.Helpers;
using ComApi.ClassProject.Operations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GATETOSERVERLib.Tests
{
    public class RequestBuilderTests
    {
        /// <summary>
        /// The password holds &lt;, &amp; and a quote, so the test proves that it is escaped in the
        /// attribute and parses back unchanged.
        /// </summary>
        private readonly UserInfo userInfo = new UserInfo { Username = "demo", Password = "p<&\"" };
        private readonly DateTime date = new DateTime(2026, 1, 2, 3, 4, 5);

        [Fact]
        public void ManyNumberRequestHoldsTheSharedTextOnceAndEachNumberInOrder()
        {
            // With '.' as the time separator of the current culture, a date formatted with the
            // current culture would differ from the expected text; RequestXml.To formats with
            // InvariantCulture, so the colons stay.
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.DateTimeFormat.TimeSeparator = ".";
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = culture;
            string xml;
            try
            {
                // The numbers are given out of order, to show that the TO elements keep the order
                // of the list.
                xml = new SmsInsert().CreateXmlForManyNumber(userInfo, new List<MessageContent>
                {
                    new MessageContent { Message = "a<b & \"c\"\n", Number = "905552", Date = date },
                    new MessageContent { Message = "a<b & \"c\"\n", Number = "905551", Date = date.AddDays(1) }
                });
            }
            finally
            {
                // The culture is restored in finally, so it does not leak into later tests on this
                // thread even when the builder throws.
                CultureInfo.CurrentCulture = previous;
            }
            var request = XElement.Parse(xml);
            Assert.Equal("p<&\"", request.Element("USER").Attribute("password").Value);
            var sms = Assert.Single(request.Elements("SMS"));
            Assert.Equal("a<b & \"c\"\n", sms.Attribute("text").Value);
            Assert.Equal(new[] { "905552", "905551" }, sms.Elements("TO").Select(to => to.Attribute("number").Value));
            Assert.Equal(new[] { "2026-01-02 03:04:05", "2026-01-03 03:04:05" },
                sms.Elements("TO").Select(to => to.Attribute("date").Value));
        }

        [Fact]
        public void MultiMessageRequestGivesEachMessageItsOwnSmsInOrder()
        {
            var request = XElement.Parse(new SmsInsert().CreateXmlForMultiMessage(userInfo, new List<MessageContent>
            {
                new MessageContent { Message = "bir", Number = "905551", Date = date },
                new MessageContent { Message = "<iki>", Number = "905552", Date = date }
            }));
            // Assert.Single fails unless each SMS holds exactly one TO; "<iki>" checks that text
            // looking like markup is escaped.
            Assert.Equal(new[] { "bir|905551", "<iki>|905552" }, request.Elements("SMS")
                .Select(sms => sms.Attribute("text").Value + "|" + Assert.Single(sms.Elements("TO")).Attribute("number").Value));
        }

        [Fact]
        public void BuildersAnswer100ForMissingCredentialsOrAnEmptyList()
        {
            var messages = new List<MessageContent> { new MessageContent { Message = "a", Number = "1", Date = date } };
            // Covers each way to "100": an empty password, a user name that is never set (null),
            // and an empty list for the multi-message and status builders.
            Assert.Equal("100", new SmsInsert().CreateXmlForManyNumber(new UserInfo { Username = "demo", Password = "" }, messages));
            Assert.Equal("100", new CreditBalance().CreateXml(new UserInfo { Password = "demo" }));
            Assert.Equal("100", new SmsInsert().CreateXmlForMultiMessage(userInfo, new List<MessageContent>()));
            Assert.Equal("100", new SMSStatus().CreateXml(userInfo, new List<ResultOfSMSStatus>()));
        }

        [Fact]
        public void VeriOkuReadsAKeyOfItsSectionIgnoringCase()
        {
            var previous = IniFileFinder.filePath;
            // VeriOku always reads the static filePath, so a temp file is put there and the old
            // value is restored in finally.
            IniFileFinder.filePath = Path.GetTempFileName();
            try
            {
                // The spaces around = and the different case of section and key names exercise the
                // trimming and the case-insensitive compare.
                File.WriteAllLines(IniFileFinder.filePath, new[] { "[SMS]", "SMSPack = 5", "[Zallera.com]", "server=127.0.0.1" });
                Assert.Equal("5", IniFileFinder.VeriOku("SMS", "SMSPack"));
                Assert.Equal("127.0.0.1", IniFileFinder.VeriOku("ZALLERA.COM", "Server"));
                // A key missing from its section gives "", and so does a key that exists only
                // under another section.
                Assert.Equal("", IniFileFinder.VeriOku("ZALLERA.COM", "Server2"));
                Assert.Equal("", IniFileFinder.VeriOku("SMS", "Server"));
            }
            finally
            {
                File.Delete(IniFileFinder.filePath);
                IniFileFinder.filePath = previous;
            }
        }
    }
}
