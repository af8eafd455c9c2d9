/*
 * Tests the feature-flag helper against libraries built from key=value text: LibraryFolders writes
 * a library into a folder, InstallKey points a registry hive at an install folder, and each test
 * hands a folder and a lambda to Sandbox.InFreshDomain and asserts on what the lambda returns.
 * Answers and Defaults fold several query results into one string, so one assertion checks values
 * and statuses together. Tests that change the registry or the current folder scope those changes
 * with using blocks or finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Helper = FeatureFlagDotNetHelper.FeatureFlagDotNetHelper;
using Status = FeatureFlagDotNetHelper.FeatureFlagDotNetHelper.FEATURE_FLAG_STATUS;

namespace FeatureFlagDotNetHelper.Tests
{
    public class FeatureFlagDotNetHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test and calls Dispose after it, so each test gets its
        /// own folders, released at its end.
        /// </summary>
        readonly LibraryFolders folders = new LibraryFolders();

        public void Dispose()
        {
            folders.Dispose();
        }

        /// <summary>
        /// Func cannot declare a ref parameter, so this delegate lets the ref-taking query methods
        /// be passed as method groups.
        /// </summary>
        delegate T KeyQuery<T>(string key, ref Status status);

        /// <summary>The query's answer and the status it reports for each key, as "answer status|...".</summary>
        static string Answers<T>(KeyQuery<T> query, params string[] keys)
        {
            var answers = new List<string>();
            foreach (string key in keys)
            {
                // When a query leaves status untouched, the 7 shows in the result, as in
                // DefaultAnswers.
                var status = (Status)7;
                // A null or empty answer leaves only a leading space, e.g. " FLAG_NOTFOUND" for a
                // missing string key.
                answers.Add(query(key, ref status) + " " + status);
            }
            return string.Join("|", answers);
        }

        /// <summary>Every query that has a default, as a line of text.</summary>
        static string Defaults(Helper helper, string folder)
        {
            var status = (Status)7;
            var plugins = new Dictionary<string, bool>();
            // This runs before Init in the Join below, so plugins a and b are read from a helper
            // not yet initialised; the indexers then throw KeyNotFoundException unless the call
            // added both ids.
            helper.GetPluginsFeatureFlagStatus(new List<string> { "a", "b" }, ref plugins);
            // One status is shared and cast to int, so the second number reflects the dword call
            // after the string call.
            return string.Join(" ", helper.Init(folder), helper.isFeatureEnabled("key", ref status), (int)status,
                "[" + helper.getFeatureFlagStringValue("key", ref status) + "]", helper.getFeatureFlagDwordValue("key", ref status), (int)status,
                helper.isAuthmanLiteEnabled(), helper.isOpenCWBOutsideCWAEnabled(), helper.isIcaFileInMemoryEnabled(),
                helper.UseWorkspaceBrowserAsSystemBrowser(), helper.isSilentAutoUpdateEnabled(true), helper.GetUpdaterChannelingConfig(),
                plugins["a"], plugins["b"]);
        }

        /// <summary>
        /// Fourteen answers in Defaults' order: Init, flag, status, [string], dword, status, then
        /// the six switches, then plugins a and b.
        /// </summary>
        const string DefaultAnswers = "False False 7 [] 0 7 True True False False False 0 False False";

        [Fact]
        public void InitLoadsTheLibraryInTheFolderAndStaysBound()
        {
            string folder = folders.WithLibrary("isIcaFileInMemoryEnabled=true\n");

            // The second Init, on a missing folder, still reports True and the flag still comes
            // from the first library, so binding is kept.
            Assert.Equal("True True True", Sandbox.InFreshDomain(folder, (helper, dir) =>
                string.Join(" ", helper.Init(dir), helper.Init(dir + "/missing"), helper.isIcaFileInMemoryEnabled())));
        }

        [Fact]
        public void InitWithNoFolderTakesTheMachineInstallFolderBeforeTheUserOne()
        {
            // Machine and user roots each get a Receiver library with opposite answers, so the
            // value read tells which install folder won.
            string machine = folders.Root();
            string user = folders.Root();
            LibraryFolders.WithLibrary(Path.Combine(machine, "Receiver"), "isJumpListSupportEnabled=1\n");
            LibraryFolders.WithLibrary(Path.Combine(user, "Receiver"), "isJumpListSupportEnabled=0\n");

            // Each InstallKey is disposed at the end of its block; the values end with "/" as
            // install folders.
            using (new InstallKey(Registry.LocalMachine, machine + "/"))
            using (new InstallKey(Registry.CurrentUser, user + "/"))
            {
                Assert.True(Sandbox.InFreshDomain("", (helper, dir) => helper.Init(dir) && helper.isJumpListSupportEnabled()));
            }
            // With no machine value, the user value, here aimed at the machine root, is taken, so
            // the answer is again True.
            using (new InstallKey(Registry.LocalMachine, null))
            using (new InstallKey(Registry.CurrentUser, machine + "/"))
            {
                Assert.True(Sandbox.InFreshDomain("", (helper, dir) => helper.Init(dir) && helper.isJumpListSupportEnabled()));
            }
        }

        [Fact]
        public void InitWithNoInstallFolderFallsBackToReceiverBesideTheApplicationNotTheCurrentFolder()
        {
            string root = folders.Root();
            LibraryFolders.WithLibrary(Path.Combine(root, "Receiver"), "isNewLaunchExpEnabled=true\n");
            // The current folder is root/bin, whose sibling root/Receiver holds a library, yet
            // Init still fails, so it is not looked up from the current folder.
            string current = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
            string beside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Receiver");
            // The current folder is process-wide, so it is put back in finally, and the Receiver
            // beside the application is deleted so later tests do not find it.
            string before = Directory.GetCurrentDirectory();

            using (new InstallKey(Registry.LocalMachine, null))
            using (new InstallKey(Registry.CurrentUser, null))
            {
                try
                {
                    Directory.SetCurrentDirectory(current);
                    Assert.False(Sandbox.InFreshDomain("", (helper, dir) => helper.Init(dir)));
                    LibraryFolders.WithLibrary(beside, "isNewLaunchExpEnabled=true\n");
                    Assert.True(Sandbox.InFreshDomain("", (helper, dir) => helper.Init(dir) && helper.isNewLaunchExpEnabled()));
                }
                finally
                {
                    Directory.SetCurrentDirectory(before);
                    if (Directory.Exists(beside))
                    {
                        Directory.Delete(beside, true);
                    }
                }
            }
        }

        [Fact]
        public void IsFeatureEnabledReadsTheKeyAndReportsWhetherItWasFound()
        {
            // "Off=0" is found but false, and a missing key reports FLAG_NOTFOUND with false.
            string folder = folders.WithLibrary("On=true\nOff=0\n");

            Assert.Equal("True FLAG_FOUND|False FLAG_FOUND|False FLAG_NOTFOUND", Sandbox.InFreshDomain(folder, (helper, dir) =>
                helper.Init(dir) ? Answers(helper.isFeatureEnabled, "On", "Off", "Missing") : "not bound"));
        }

        [Fact]
        public void GetFeatureFlagStringValueReturnsTheValueAndItsStatus()
        {
            string folder = folders.WithLibrary("Greeting=hello world\n");

            Assert.Equal("hello world FLAG_FOUND| FLAG_NOTFOUND", Sandbox.InFreshDomain(folder, (helper, dir) =>
                helper.Init(dir) ? Answers(helper.getFeatureFlagStringValue, "Greeting", "Missing") : "not bound"));
        }

        [Fact]
        public void GetFeatureFlagStringValueCutsValuesLongerThanItsBuffer()
        {
            // A 300-character value comes back as 255 characters, so longer values are cut.
            string folder = folders.WithLibrary("Long=" + new string('x', 300) + "\n");

            Assert.Equal(255, Sandbox.InFreshDomain(folder, (helper, dir) =>
            {
                helper.Init(dir);
                // A ref argument must be assigned before the call, hence the initial status.
                var status = Status.FLAG_NOTFOUND;
                return helper.getFeatureFlagStringValue("Long", ref status).Length;
            }));
        }

        [Fact]
        public void GetFeatureFlagDwordValueReturnsTheNumberAndItsStatus()
        {
            string folder = folders.WithLibrary("Retries=42\n");

            Assert.Equal("42 FLAG_FOUND|0 FLAG_NOTFOUND", Sandbox.InFreshDomain(folder, (helper, dir) =>
                helper.Init(dir) ? Answers(helper.getFeatureFlagDwordValue, "Retries", "Missing") : "not bound"));
        }

        [Fact]
        public void NamedSwitchesGiveTheLibrarysAnswerOverTheirDefaults()
        {
            // isAuthmanLiteEnabled defaults to True in DefaultAnswers, so False here proves the
            // library's answer wins.
            string folder = folders.WithLibrary("isAuthmanLiteEnabled=false\nisMakeWorkBrowserEnabled=true\nUseWorkspaceBrowserAsSystemBrowser=true\n");

            Assert.Equal("False True True", Sandbox.InFreshDomain(folder, (helper, dir) =>
                helper.Init(dir) ? string.Join(" ", helper.isAuthmanLiteEnabled(), helper.isMakeWorkBrowserEnabled(), helper.UseWorkspaceBrowserAsSystemBrowser()) : "not bound"));
        }

        [Fact]
        public void IsSilentAutoUpdateEnabledGivesTheLibrarysAnswer()
        {
            string folder = folders.WithLibrary("isSilentAutoUpdateEnabled=true\n");

            Assert.True(Sandbox.InFreshDomain(folder, (helper, dir) => helper.Init(dir) && helper.isSilentAutoUpdateEnabled(true)));
        }

        [Fact]
        public void GetUpdaterChannelingConfigGivesTheLibrarysChannel()
        {
            string folder = folders.WithLibrary("GetUpdaterChannelingConfig=3\n");

            // -1 marks a failed Init, so it cannot be mistaken for the default channel 0.
            Assert.Equal(3, Sandbox.InFreshDomain(folder, (helper, dir) => helper.Init(dir) ? helper.GetUpdaterChannelingConfig() : -1));
        }

        [Fact]
        public void GetPluginsFeatureFlagStatusFillsEachIdAndKeepsOtherEntries()
        {
            string folder = folders.WithLibrary("pluginA=true\npluginB=false\n");

            Assert.Equal("kept=True pluginA=True pluginB=False pluginC=False", Sandbox.InFreshDomain(folder, (helper, dir) =>
            {
                helper.Init(dir);
                // kept is not queried and stays true; pluginB starts true and must end false;
                // pluginC, absent from the library, ends false.
                var plugins = new Dictionary<string, bool> { { "kept", true }, { "pluginB", true } };
                helper.GetPluginsFeatureFlagStatus(new List<string> { "pluginA", "pluginB", "pluginC" }, ref plugins, false);
                var lines = new List<string>();
                foreach (var plugin in plugins)
                {
                    lines.Add(plugin.Key + "=" + plugin.Value);
                }
                // Dictionary order is not guaranteed, so entries are sorted ordinally before
                // joining.
                lines.Sort(StringComparer.Ordinal);
                return string.Join(" ", lines);
            }));
        }

        [Fact]
        public void WithoutTheLibraryEveryQueryGivesItsDefault()
        {
            // An empty root holds no library, so Init fails and every query gives its default.
            Assert.Equal(DefaultAnswers, Sandbox.InFreshDomain(folders.Root(), Defaults));
        }

        [Fact]
        public void ALibraryLackingTheExportsLeavesInitFalseAndTheDefaults()
        {
            // WithLibrary's third argument sets the file name; the answers still equal
            // DefaultAnswers, so Init is false and no value from the text is used.
            string folder = LibraryFolders.WithLibrary(folders.Root(), "isAuthmanLiteEnabled=false\n", "libkernel32.so");

            Assert.Equal(DefaultAnswers, Sandbox.InFreshDomain(folder, Defaults));
        }

        [Fact]
        public void AFailedInitCanBeRetriedWithAnotherFolder()
        {
            string folder = folders.WithLibrary("isAuthmanLiteEnabled=false\n");

            // The missing folder fails first, the retry binds, and the library's false replaces
            // the default true.
            Assert.Equal("False True False", Sandbox.InFreshDomain(folder, (helper, dir) =>
                string.Join(" ", helper.Init(dir + "/missing"), helper.Init(dir), helper.isAuthmanLiteEnabled())));
        }
    }
}
