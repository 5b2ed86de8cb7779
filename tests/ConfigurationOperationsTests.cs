/*
 * Tests ConfigurationOperationsCore directly, without a host: how user profiles and application
 * sections are read, written, grouped per user and reset. For each test, xUnit makes a new
 * instance, and its constructor points the static DataStore.FileName at a new temp file that
 * Dispose deletes, so no store rows carry over from one test to the next. Config turns flat
 * key/value arrays into a Configuration, and Settings flattens a section back into sorted
 * "key=value" strings, so each assertion compares plain string arrays. DataStore.FileName is
 * static, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BMS.DataContracts;
using BMS.FaultContracts;
using BMS.ServiceImplementation;
using ePractice.MiddleTier;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BMS.Tests
{
    /// <summary>
    /// The service's operations in-process, on the middle tier and a new store file each test.
    /// Application sections differ between tests, since the service caches them across instances.
    /// </summary>
    public class ConfigurationOperationsTests : IDisposable
    {
        /// <summary>
        /// Every helper-built configuration carries this domain; a test that needs a second domain
        /// overwrites Domain on the built object afterwards.
        /// </summary>
        internal const string Domain = "domain1";

        readonly ConfigurationOperationsCore service = new ConfigurationOperationsCore();

        public ConfigurationOperationsTests()
        {
            // A GUID-named path under the temp folder gives each test its own store file.
            DataStore.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        public void Dispose()
        {
            // Deletes whatever FileName holds at the end, which after the restart test is the
            // moved copy; File.Delete does not throw when the file is absent.
            File.Delete(DataStore.FileName);
        }

        /// <summary>
        /// A configuration of the domain with one section of keys and values.
        /// </summary>
        internal static Configuration Config(ConfigType type, string userName, string section, params string[] keysAndValues)
        {
            // keysAndValues alternate key, value, key, value; the single section is wrapped in a
            // dictionary so both overloads share one builder.
            return Config(type, userName, new Dictionary<string, string[]> { { section, keysAndValues } });
        }

        static Configuration Config(ConfigType type, string userName, Dictionary<string, string[]> sections)
        {
            // Pairs the flat array by index: for {"Rows","25","Sort","Name"}, Length / 2 is 2,
            // index 0 yields Rows=25 and index 1 yields Sort=Name. A trailing key without a value
            // is dropped by the integer division.
            return new Configuration
            {
                ConfigType = type,
                Domain = Domain,
                UserName = userName,
                SectionList = sections.ToDictionary(section => section.Key, section => Enumerable.Range(0, section.Value.Length / 2)
                    .Select(index => new Element { Key = section.Value[2 * index], Value = section.Value[2 * index + 1] }).ToList())
            };
        }

        /// <summary>
        /// The section's elements as "key=value" texts.
        /// </summary>
        internal static string[] Settings(Configuration config, string section)
        {
            // Sorting makes assertions independent of the order the service returns elements in; a
            // section that is not present throws KeyNotFoundException rather than giving an empty
            // array.
            return config.SectionList[section].Select(element => element.Key + "=" + element.Value).OrderBy(text => text).ToArray();
        }

        [Fact]
        public void GetUserProfile_ReturnsTheUsersRowsElseTheDefaults()
        {
            // Defaults hold Rows and Sort but ann's own profile holds only Rows, so the test can
            // tell whether her rows come back alone or merged with the defaults.
            service.SetUserProfile(Config(ConfigType.UserDefault, null, "Grid", "Rows", "10", "Sort", "Name"));
            service.SetUserProfile(Config(ConfigType.User, "ann", "Grid", "Rows", "25"));

            Configuration own = service.GetUserProfile("ann", Domain);
            Configuration defaults = service.GetUserProfile("bob", Domain);

            // Expects ann to get her User profile untouched, with no Sort taken from the defaults,
            // and bob, who has no rows, to get the UserDefault profile.
            Assert.Equal(new[] { ConfigType.User, ConfigType.UserDefault }, new[] { own.ConfigType, defaults.ConfigType });
            Assert.Equal(new[] { "Rows=25" }, Settings(own, "Grid"));
            Assert.Equal(new[] { "Rows=10", "Sort=Name" }, Settings(defaults, "Grid"));
        }

        [Fact]
        public void GetUserProfile_FaultsWithoutDefaultsOrDomain()
        {
            // With no UserDefault rows stored, an unknown user faults with DefaultConfigException
            // naming him; an empty domain faults with NullParameterException naming domainId and a
            // Get method type.
            var noDefaults = Assert.Throws<FaultException<DefaultConfigException>>(() => service.GetUserProfile("bob", Domain));
            var noDomain = Assert.Throws<FaultException<NullParameterException>>(() => service.GetUserProfile("bob", string.Empty));

            Assert.Equal("bob", noDefaults.Detail.UserName);
            Assert.Equal("domainId", noDomain.Detail.ParameterName);
            Assert.Equal(Utils.MethodType.Get, noDomain.Detail.MethodType);
        }

        [Fact]
        public void GetDefaultProfile_ReturnsTheDefaults()
        {
            service.SetUserProfile(Config(ConfigType.UserDefault, null, "Grid", "Rows", "10"));
            service.SetUserProfile(Config(ConfigType.User, "ann", "Grid", "Rows", "25"));

            // The defaults are returned even though ann has her own rows for the same section.
            Assert.Equal(new[] { "Rows=10" }, Settings(service.GetDefaultProfile(Domain), "Grid"));
        }

        [Fact]
        public void GetUserProfiles_GroupsTheDomainsRowsPerUser()
        {
            // ann gets two sections so the test can check that one profile holds all of a user's
            // sections; carl, in domain2, must not appear in the list.
            service.SetUserProfile(Config(ConfigType.User, "ann", new Dictionary<string, string[]> { { "Grid", new[] { "Rows", "25" } }, { "Menu", new[] { "Open", "yes" } } }));
            service.SetUserProfile(Config(ConfigType.User, "bob", "Grid", "Rows", "5"));
            Configuration otherDomain = Config(ConfigType.User, "carl", "Grid", "Rows", "1");
            otherDomain.Domain = "domain2";
            service.SetUserProfile(otherDomain);

            List<Configuration> profiles = service.GetUserProfiles(Domain);

            // The names are sorted because the order of the grouped profiles is not part of what
            // is checked.
            Assert.Equal(new[] { "ann", "bob" }, profiles.Select(profile => profile.UserName).OrderBy(name => name));
            Configuration ann = profiles.Single(profile => profile.UserName == "ann");
            Assert.Equal(new[] { "Open=yes" }, Settings(ann, "Menu"));
            Assert.Equal(new[] { "Rows=25" }, Settings(ann, "Grid"));
        }

        [Fact]
        public void GetApplicationConfiguration_TakesApplicationRowsOverTheDefaults()
        {
            service.SetApplicationConfiguration(Config(ConfigType.AppDefault, null, new Dictionary<string, string[]> { { "Read.Ward", new[] { "Size", "10" } }, { "Read.Bed", new[] { "Kind", "plain" } } }), string.Empty, string.Empty);
            // Both trailing arguments are blank here; the set test below passes the section name
            // in the first one.
            service.SetApplicationConfiguration(Config(ConfigType.AppUser, null, "Read.Ward", "Size", "12"), string.Empty, string.Empty);
            // A domain2 override for the same section checks that overrides are kept apart per
            // domain.
            Configuration otherDomain = Config(ConfigType.AppUser, null, "Read.Ward", "Size", "20");
            otherDomain.Domain = "domain2";
            service.SetApplicationConfiguration(otherDomain, string.Empty, string.Empty);

            // Expects the AppUser value 12 over the default 10 in domain1, domain2's own 20, and
            // for Read.Bed, which has only a default row, that default.
            Assert.Equal(new[] { "Size=12" }, Settings(service.GetApplicationConfiguration(Domain, "Read.Ward", string.Empty), "Read.Ward"));
            Assert.Equal(new[] { "Size=20" }, Settings(service.GetApplicationConfiguration("domain2", "Read.Ward", string.Empty), "Read.Ward"));
            Assert.Equal(new[] { "Kind=plain" }, Settings(service.GetApplicationConfiguration(Domain, "Read.Bed", string.Empty), "Read.Bed"));
        }

        [Fact]
        public void GetDefaultApplicationConfiguration_ReturnsTheDefaults()
        {
            service.SetApplicationConfiguration(Config(ConfigType.AppDefault, null, "Default.Ward", "Size", "10"), string.Empty, string.Empty);
            service.SetApplicationConfiguration(Config(ConfigType.AppUser, null, "Default.Ward", "Size", "12"), string.Empty, string.Empty);

            Assert.Equal(new[] { "Size=10" }, Settings(service.GetDefaultApplicationConfiguration(Domain), "Default.Ward"));
        }

        [Fact]
        public void GetApplicationConfigurationForHomePage_ReadsEachKeysSection()
        {
            // IsEvacuation is stored but not requested, then read on its own afterwards to show it
            // was stored.
            service.SetApplicationConfiguration(Config(ConfigType.AppDefault, null, new Dictionary<string, string[]> { { "IsEvacuationHome", new[] { "On", "false" } }, { "HomeTiles", new[] { "Count", "4" } }, { "IsEvacuation", new[] { "On", "true" } } }), string.Empty, string.Empty);

            // The result is keyed by requested section name, each value a Configuration that holds
            // that one section.
            Dictionary<string, Configuration> sections = service.GetApplicationConfigurationForHomePage(Domain, new List<string> { "IsEvacuationHome", "HomeTiles" });

            Assert.Equal(new[] { "On=false" }, Settings(sections["IsEvacuationHome"], "IsEvacuationHome"));
            Assert.Equal(new[] { "Count=4" }, Settings(sections["HomeTiles"], "HomeTiles"));
            Assert.Equal(new[] { "On=true" }, Settings(service.GetApplicationConfiguration(Domain, "IsEvacuation", string.Empty), "IsEvacuation"));
        }

        [Fact]
        public void SetUserProfile_DeletesLeftOutKeysAndKeepsRowsAcrossARestart()
        {
            service.SetUserProfile(Config(ConfigType.User, "ann", "Grid", "Rows", "25", "Sort", "Name"));
            // This write leaves out Sort, and the test expects Sort to be gone afterwards, so a
            // write replaces the section's keys instead of merging them.
            service.SetUserProfile(Config(ConfigType.User, "ann", "Grid", "Rows", "30"));
            service.SetUserProfile(Config(ConfigType.UserDefault, null, "Grid", "Rows", "7"));
            string restarted = DataStore.FileName + ".copy";
            // Moving the file and pointing DataStore at the new path means the reads must find the
            // rows in what was written to the file.
            File.Move(DataStore.FileName, restarted);
            DataStore.FileName = restarted;

            Assert.Equal(new[] { "Rows=30" }, Settings(service.GetUserProfile("ann", Domain), "Grid"));
            // bob has no rows, so he gets the UserDefault row written after ann's.
            Assert.Equal(new[] { "Rows=7" }, Settings(service.GetUserProfile("bob", Domain), "Grid"));
        }

        [Fact]
        public void SetApplicationConfiguration_IsSeenByTheNextRead()
        {
            service.SetApplicationConfiguration(Config(ConfigType.AppUser, null, "Set.Ward", "Size", "10"), "Set.Ward", string.Empty);
            Assert.Equal(new[] { "Size=10" }, Settings(service.GetApplicationConfiguration(Domain, "Set.Ward", string.Empty), "Set.Ward"));

            service.SetApplicationConfiguration(Config(ConfigType.AppUser, null, "Set.Ward", "Size", "14"), "Set.Ward", string.Empty);
            // A later AppDefault write does not hide the AppUser override, so the read still gives
            // 14.
            service.SetApplicationConfiguration(Config(ConfigType.AppDefault, null, "Set.Ward", "Size", "3"), "Set.Ward", string.Empty);
            Assert.Equal(new[] { "Size=14" }, Settings(service.GetApplicationConfiguration(Domain, "Set.Ward", string.Empty), "Set.Ward"));

            // With the section-name argument blank, the write must still be seen by the next read,
            // giving 16.
            service.SetApplicationConfiguration(Config(ConfigType.AppUser, null, "Set.Ward", "Size", "16"), string.Empty, string.Empty);
            Assert.Equal(new[] { "Size=16" }, Settings(service.GetApplicationConfiguration(Domain, "Set.Ward", string.Empty), "Set.Ward"));
        }

        [Fact]
        public void ResetUserProfile_ReplacesTheUsersRowsWithTheDefaults()
        {
            service.SetUserProfile(Config(ConfigType.UserDefault, null, "Grid", "Rows", "10"));
            service.SetUserProfile(Config(ConfigType.User, "ann", new Dictionary<string, string[]> { { "Grid", new[] { "Rows", "25" } }, { "Menu", new[] { "Open", "yes" } } }));

            // After the reset, ann is expected to hold only the default sections (Grid, no Menu)
            // with their values, while her profile stays of type User.
            service.ResetUserProfile("ann", Domain);
            Configuration profile = service.GetUserProfile("ann", Domain);

            Assert.Equal(new[] { "Grid" }, profile.SectionList.Keys);
            Assert.Equal(new[] { "Rows=10" }, Settings(profile, "Grid"));
            Assert.Equal(ConfigType.User, profile.ConfigType);
            // carl has no rows of his own, and resetting him faults with DefaultConfigException
            // naming him, even though defaults exist.
            Assert.Equal("carl", Assert.Throws<FaultException<DefaultConfigException>>(() => service.ResetUserProfile("carl", Domain)).Detail.UserName);
        }

        [Fact]
        public void ResetApplicationConfiguration_ReplacesTheApplicationRowsWithTheDefaults()
        {
            service.SetApplicationConfiguration(Config(ConfigType.AppDefault, null, "Reset.Ward", "Size", "10"), string.Empty, string.Empty);
            service.SetApplicationConfiguration(Config(ConfigType.AppUser, null, new Dictionary<string, string[]> { { "Reset.Ward", new[] { "Size", "12" } }, { "Reset.Bed", new[] { "Kind", "plain" } } }), string.Empty, string.Empty);

            // Reset drops the AppUser rows: Reset.Ward falls back to its default 10, and
            // Reset.Bed, which had no default, comes back with a null SectionList instead of a
            // fault.
            service.ResetApplicationConfiguration(Domain);

            Assert.Equal(new[] { "Size=10" }, Settings(service.GetApplicationConfiguration(Domain, "Reset.Ward", string.Empty), "Reset.Ward"));
            Assert.Null(service.GetApplicationConfiguration(Domain, "Reset.Bed", string.Empty).SectionList);
        }
    }
}
