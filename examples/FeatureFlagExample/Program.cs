/*
 * Binds a feature-flag helper and prints every answer it gives: Init takes the first argument or
 * an empty string, each later argument is queried as a flag three ways, then five named switches
 * are printed and the same keys are asked for their plugin status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureFlagDotNetHelper;

namespace FeatureFlagExample
{
    /// <summary>
    /// Usage: FeatureFlagExample.exe [folder] [key ...]. Loads folder\FeatureFlagHelper.dll (the
    /// install folder from the registry when no folder is given) and prints what it answers.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            var helper = FeatureFlagDotNetHelper.FeatureFlagDotNetHelper.GetFeatureFlagHelper();
            Console.WriteLine("Init: " + helper.Init(args.Length > 0 ? args[0] : ""));

            // Skip(1) on empty or one-item args gives an empty list, so no flag lines print and
            // the plugin call gets no ids.
            List<string> keys = args.Skip(1).ToList();
            foreach (string key in keys)
            {
                // Status is passed by ref and reused across the three calls, so each printed
                // status is whatever the call just before it left there.
                var status = FeatureFlagDotNetHelper.FeatureFlagDotNetHelper.FEATURE_FLAG_STATUS.FLAG_NOTFOUND;
                bool enabled = helper.isFeatureEnabled(key, ref status);
                Console.WriteLine("{0}: enabled {1} ({2})", key, enabled, status);
                Console.WriteLine("{0}: string \"{1}\" ({2})", key, helper.getFeatureFlagStringValue(key, ref status), status);
                Console.WriteLine("{0}: dword {1} ({2})", key, helper.getFeatureFlagDwordValue(key, ref status), status);
            }

            Console.WriteLine("isAuthmanLiteEnabled: " + helper.isAuthmanLiteEnabled());
            Console.WriteLine("isIcaFileInMemoryEnabled: " + helper.isIcaFileInMemoryEnabled());
            Console.WriteLine("UseWorkspaceBrowserAsSystemBrowser: " + helper.UseWorkspaceBrowserAsSystemBrowser());
            Console.WriteLine("isSilentAutoUpdateEnabled: " + helper.isSilentAutoUpdateEnabled());
            Console.WriteLine("GetUpdaterChannelingConfig: " + helper.GetUpdaterChannelingConfig());

            var plugins = new Dictionary<string, bool>();
            helper.GetPluginsFeatureFlagStatus(keys, ref plugins);
            foreach (var plugin in plugins)
            {
                Console.WriteLine("plugin {0}: {1}", plugin.Key, plugin.Value);
            }
        }
    }
}
