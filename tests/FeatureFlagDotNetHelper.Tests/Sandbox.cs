using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Helper = FeatureFlagDotNetHelper.FeatureFlagDotNetHelper;

namespace FeatureFlagDotNetHelper.Tests
{
    /// <summary>
    /// The helper is a process-wide singleton that stays bound once bound, so each scenario asks it
    /// in an AppDomain of its own. The query must not capture variables: the folder comes in as its
    /// second argument.
    /// </summary>
    public class Sandbox : MarshalByRefObject
    {
        public object Run(Delegate query, string folder)
        {
            return query.DynamicInvoke(Helper.GetFeatureFlagHelper(), folder);
        }

        public static T InFreshDomain<T>(string folder, Func<Helper, string, T> query)
        {
            AppDomain domain = AppDomain.CreateDomain("FeatureFlagTest", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var sandbox = (Sandbox)domain.CreateInstanceAndUnwrap(typeof(Sandbox).Assembly.FullName, typeof(Sandbox).FullName);
                return (T)sandbox.Run(query, folder);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    /// <summary>
    /// Temporary folders that hold a copy of the stand-in library and its flags file.
    /// </summary>
    public class LibraryFolders : IDisposable
    {
        readonly List<string> roots = new List<string>();

        public string Root()
        {
            string root = Path.Combine(Path.GetTempPath(), "FeatureFlagTest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            roots.Add(root);
            return root;
        }

        /// <summary>Copies the library named by library (built beside the tests) into folder.</summary>
        public static string WithLibrary(string folder, string flags, string library = "FeatureFlagHelper.dll")
        {
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, library), Path.Combine(folder, "FeatureFlagHelper.dll"));
            File.WriteAllText(Path.Combine(folder, "FeatureFlagHelper.flags"), flags);
            return folder;
        }

        public string WithLibrary(string flags)
        {
            return WithLibrary(Root(), flags);
        }

        public void Dispose()
        {
            foreach (string root in roots)
            {
                Directory.Delete(root, true);
            }
        }
    }

    /// <summary>
    /// Sets or removes the install key of one registry hive for a test, and puts the key's values
    /// back as they were.
    /// </summary>
    public sealed class InstallKey : IDisposable
    {
        readonly RegistryKey hive;
        readonly string created;
        readonly Dictionary<string, object> saved;

        public InstallKey(RegistryKey hive, string installFolder)
        {
            this.hive = hive;
            string path = "";
            foreach (string part in Helper.CWARegistryLocation.Split('\\'))
            {
                path = path.Length == 0 ? part : path + "\\" + part;
                using (var key = hive.OpenSubKey(path))
                {
                    if (key == null)
                    {
                        created = path;
                        break;
                    }
                }
            }
            if (created == null)
            {
                using (var key = hive.OpenSubKey(Helper.CWARegistryLocation))
                {
                    saved = key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
                }
                hive.DeleteSubKeyTree(Helper.CWARegistryLocation);
            }
            if (installFolder != null)
            {
                using (var key = hive.CreateSubKey(Helper.CWARegistryLocation))
                {
                    key.SetValue(Helper.CWALaunchLocation, installFolder);
                }
            }
        }

        public void Dispose()
        {
            hive.DeleteSubKeyTree(created ?? Helper.CWARegistryLocation, false);
            if (saved != null)
            {
                using (var key = hive.CreateSubKey(Helper.CWARegistryLocation))
                {
                    foreach (var value in saved)
                    {
                        key.SetValue(value.Key, value.Value);
                    }
                }
            }
        }
    }
}
