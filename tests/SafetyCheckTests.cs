/*
 * Checks the compile-time library check against an obsolete-library catalog given to
 * TestHost.Start. After each compile raised through LanguageModelMgr.Compile, every listed library
 * found in a library manager should give one error filed under that manager's object guid, with
 * text starting with the library's display name. The tests cover the inclusive version range, the
 * fix-revision exemption, placeholders, a library shared by two managers and a catalog that is
 * missing at first.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Messages;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.LibManObject;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace JaldeMex.M_SolutionDesigner.Tests
{
    public class SafetyCheckTests
    {
        #region Helpers

        private static string Entry(string name)
        {
            // Every entry shares vendor, range and fix revision. Entries are written in lower case
            // while Item uses "Standard" and "System", so names and vendors must match regardless
            // of case.
            return "<ObsoleteLibrary name=\"" + name + "\" vendor=\"system\" versionStart=\"3.5.0.0\" versionEnd=\"3.5.9.0\" fixRevision=\"r2\"/>";
        }

        private static ManagedLibManItem Item(string title, string version, string fixRevision = null)
        {
            ManagedLibrary library = new ManagedLibrary(title, "System", version);
            // Without a fix revision, ProjectInfo holds no FixRevision value at all, and
            // ContainsValue reports false for it.
            if (fixRevision != null)
            {
                library.ProjectInfo.SetValue("FixRevision", fixRevision);
            }
            return new ManagedLibManItem(library);
        }

        // the libraries named by the messages, in the order they were added
        private static string[] ReportedLibraries()
        {
            return SystemInstances.MessageStorage.GetMessages().Select(m => m.Text.Split(new[] { ": " }, StringSplitOptions.None)[0]).ToArray();
        }

        #endregion

        [Fact]
        public void OutdatedLibraryIsReportedAfterCompile()
        {
            // The XML comment beside the entry must neither count as an entry nor stop the catalog
            // from loading.
            TestHost.Start("<!-- a comment beside the entries -->" + Entry("standard"));
            Guid libraryManager = TestHost.AddObject(Guid.Empty, new LibraryManager(Item("Standard", "3.5.2.0")));

            SystemInstances.LanguageModelMgr.Compile(Guid.Empty);

            IMessage message = Assert.Single(SystemInstances.MessageStorage.GetMessages());
            Assert.Equal(Severity.Error, message.Severity);
            Assert.StartsWith("Standard, 3.5.2.0 (System): ", message.Text);
            Assert.Equal(libraryManager, message.ObjectGuid);
        }

        [Fact]
        public void VersionRangeIsInclusiveAndMatchingFixRevisionIsExempt()
        {
            TestHost.Start(Entry("standard"));
            TestHost.AddObject(Guid.Empty, new LibraryManager(
                Item("Standard", "3.4.9.0"), Item("Standard", "3.5.0.0"), Item("Standard", "3.5.9.0"), Item("Standard", "3.5.9.1"),
                Item("Standard", "3.5.5.0", "r2"), Item("Standard", "3.5.6.0", "r1"), Item("Util", "3.5.2.0")));

            SystemInstances.LanguageModelMgr.Compile(Guid.Empty);

            Assert.Equal(new[] { "Standard, 3.5.0.0 (System)", "Standard, 3.5.9.0 (System)", "Standard, 3.5.6.0 (System)" }, ReportedLibraries());
        }

        [Fact]
        public void ApplicationManagersAndPlaceholdersAreCheckedAndEachLibraryReportedOnce()
        {
            TestHost.Start(Entry("standard") + Entry("util"), true);
            ManagedLibManItem standard = Item("Standard", "3.5.2.0");
            Guid globalManager = TestHost.AddObject(Guid.Empty, new LibraryManager(standard));
            Guid application = TestHost.AddObject(TestHost.AddObject(Guid.Empty, new Device()), new object());
            // The Standard item sits in both managers. A placeholder counts through its resolved
            // library, and one resolved to null must be skipped without error.
            Guid applicationManager = TestHost.AddObject(application, new LibraryManager(
                standard, new PlaceholderLibManItem(Item("Util", "3.5.2.0").ManagedLibrary), new PlaceholderLibManItem(null)));

            SystemInstances.LanguageModelMgr.Compile(application);

            Assert.Equal(new[] { "Standard, 3.5.2.0 (System)", "Util, 3.5.2.0 (System)" }, ReportedLibraries());
            // Standard is reported once, on the global manager, and Util on the application
            // manager that holds its placeholder.
            Assert.Equal(new[] { globalManager, applicationManager }, SystemInstances.MessageStorage.GetMessages().Select(m => m.ObjectGuid));
        }

        [Fact]
        public void MissingCatalogIsReportedAndReadAgainUntilItLoads()
        {
            string rootFolder = TestHost.Start(null);
            TestHost.AddObject(Guid.Empty, new LibraryManager(Item("Standard", "3.5.2.0")));

            SystemInstances.LanguageModelMgr.Compile(Guid.Empty);
            IMessage message = Assert.Single(SystemInstances.MessageStorage.GetMessages());
            Assert.Equal(Severity.Error, message.Severity);
            // With no catalog file, the compile gives one error naming the catalog path and no
            // library errors.
            Assert.Contains(TestHost.CatalogPath(rootFolder), message.Text);

            File.WriteAllText(TestHost.CatalogPath(rootFolder), "<ObsoleteLibraries>" + Entry("standard") + "</ObsoleteLibraries>");
            SystemInstances.LanguageModelMgr.Compile(Guid.Empty);
            File.Delete(TestHost.CatalogPath(rootFolder));
            SystemInstances.LanguageModelMgr.Compile(Guid.Empty);

            // Skip(1) drops the missing-catalog error. The compile after the file appears and the
            // one after it is deleted each report Standard, so once loaded the catalog is kept and
            // not read again.
            Assert.Equal(new[] { "Standard, 3.5.2.0 (System)", "Standard, 3.5.2.0 (System)" }, ReportedLibraries().Skip(1));
        }
    }
}
