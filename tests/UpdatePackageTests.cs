/*
 * Runs AuraUpdatePackage.exe from the build output against a fresh working folder that stands in
 * for drive C: and an emptied Mono registry folder. It then compares the package's output with the
 * expected PASS, FAIL and Uninstall lines, and checks the registry keys and files the plug-in
 * setups leave behind. Registry.ClassesRoot and LocalMachine read the same folder in this process,
 * because the static constructor points MONO_REGISTRY_PATH at it before any registry access. The
 * test processes inherit that setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // One class, so its tests run one after another: they share this process's registry folder.
    public class UpdatePackageTests
    {
        const string NBDTGuid = "{3F49AD29-52D9-46A5-A608-203D54E7D12A}";
        const string InstanceList = @"CLSID\{9C9E903E-BBC7-4A0E-8326-ED6AC85B9FCC}\Instance\{E9BBD754-6CF4-492E-BA89-782177A2771B}\Instance\";
        const string Service = @"C:\Program Files (x86)\LightingService\";
        static readonly string Package = Programs.Output("AuraUpdatePackage");
        static readonly string RegistryFolder = Programs.NewFolder();

        // Each plug-in and the DLL file that IsHalFileExisted checks for it; the six devices follow NBDT.
        static readonly Dictionary<string, string> Plugins = new Dictionary<string, string>
        {
            { NBDTGuid, @"C:\Program Files\BRIVERIA\Aac_NBDT\AacNBDTHal.dll" },
            { "{5288EBE0-70CE-435D-B7D5-9E6677475484}", @"C:\Program Files\BRIVERIA\AacHeadSet\AacAudioHal.dll" },
            { "{5CB0E44F-C5D0-4DB9-815E-D179E7579FE8}", @"C:\Program Files\BRIVERIA\AacOdd\AacOddHal_x86.dll" },
            { "{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}", @"C:\Program Files\BRIVERIA\Aac_Mouse\AacMouseHal_x86.dll" },
            { "{9A951164-AD91-46C3-BD8C-43A6B50407AD}", @"C:\Program Files\BRIVERIA\AacDisplayHal\AacDisplayHal_x86.dll" },
            { "{AE9DB4C8-4F2A-4756-9B11-2F6D78C61F1A}", @"C:\Program Files\BRIVERIA\Aac_Keyboard\AacKbHal_x86.dll" },
            { "{D351ED35-CF17-4D9F-8202-E96D07479E1F}", @"C:\Program Files\BRIVERIA\AacTerminalHal\AacStripBusHal_x86.dll" },
        };
        /// <summary>
        /// Skip(1) leaves NBDT out, so this expects six lines in insertion order, the first being
        /// "{5288EBE0-70CE-435D-B7D5-9E6677475484} Check PASS"; NBDT must stay first in Plugins.
        /// </summary>
        static readonly string Passes = string.Concat(Plugins.Keys.Skip(1).Select(guid => guid + " Check PASS\n"));
        static readonly string Uninstalls = string.Concat(Plugins.Keys.Skip(1).Select(guid => "Uninstall " + guid + " Check PASS\n"));

        // Mono reads MONO_REGISTRY_PATH when this process first opens the registry; the programs inherit it.
        static UpdatePackageTests() => Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryFolder);

        // A fresh working folder for drive C:, with the registry emptied.
        static string Fresh()
        {
            // The folder is emptied in place rather than replaced, because the path in
            // MONO_REGISTRY_PATH is fixed once for the process.
            Directory.Delete(RegistryFolder, true);
            Directory.CreateDirectory(RegistryFolder);
            return Programs.NewFolder();
        }

        static string Update(string folder, string args, string keyboard, string package = null)
        {
            // LD_LIBRARY_PATH always points into the full package, even when a reduced copy is
            // run. MONO_IOMAP=all is set for the package run.
            var (code, output) = Programs.Run(Path.Combine(package ?? Package, "AuraUpdatePackage.exe"), args, folder, new Dictionary<string, string>
            {
                { "MONO_IOMAP", "all" }, { "LD_LIBRARY_PATH", Path.Combine(Package, "LightingService") }, { "KEYBOARD_TYPE", keyboard }
            });
            // A nonzero code includes a run killed after two minutes by Programs.Run.
            Assert.Equal(0, code);
            return output;
        }

        // A copy of the package that lacks one of its files.
        static string PackageWithout(string name)
        {
            string copy = Programs.NewFolder();
            foreach (string file in Directory.GetFiles(Package, "*", SearchOption.AllDirectories))
            {
                // The file keeps its path relative to the package, for example Package +
                // "/LightingService/x" becomes copy + "/LightingService/x".
                string target = copy + file.Substring(Package.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // The directory is created even for the skipped file, so only that file is absent.
                if (Path.GetFileName(file) != name) File.Copy(file, target);
            }
            return copy;
        }

        static bool Key(RegistryKey hive, string name)
        {
            // OpenSubKey gives null for a missing key, and disposing null in using is harmless.
            using (RegistryKey key = hive.OpenSubKey(name)) return key != null;
        }

        static bool Present(string folder, string file) => File.Exists(Path.Combine(folder, file));

        // What IsHalExisted reads for each plug-in, and the service that the setup installs.
        static void AssertEverythingInstalled(string folder)
        {
            // Every plug-in is checked here, NBDT included, even though it has no line in the
            // expected output.
            foreach (var plugin in Plugins)
            {
                foreach (string view in new[] { "", @"WOW6432Node\" })
                {
                    Assert.True(Key(Registry.ClassesRoot, view + InstanceList + plugin.Key), view + InstanceList + plugin.Key);
                    Assert.True(Key(Registry.ClassesRoot, view + @"CLSID\" + plugin.Key), view + @"CLSID\" + plugin.Key);
                }
                Assert.True(Present(folder, plugin.Value), plugin.Value);
            }
            // Only NBDT adds these two keys.
            Assert.True(Key(Registry.ClassesRoot, @"WOW6432Node\CLSID\" + NBDTGuid + @"\InprocServer32"));
            Assert.True(Key(Registry.LocalMachine, @"SOFTWARE\WOW6432Node\BRIVERIA\AURA"));
            Assert.True(Present(folder, Service + "LightingService.exe"));
        }

        [Fact]
        public void InstallsEveryPluginAndRunsCheckkb()
        {
            string folder = Fresh();
            // With keyboard type 3 the two scripts are absent afterwards; the output is exactly
            // the six PASS lines.
            Assert.Equal(Passes, Update(folder, "", "3"));
            AssertEverythingInstalled(folder);
            Assert.False(Present(folder, Service + @"script\comet.eft"));
            Assert.False(Present(folder, Service + @"script\rainbow_comet.eft"));
        }

        [Fact]
        public void AluRemovesEverythingThenInstallsItAgain()
        {
            string folder = Fresh();
            // This install, also with type 3, leaves no scripts; the -ALU run with type 2 must
            // then bring them back.
            Update(folder, "", "3");
            // The expected output for -ALU is the six uninstall lines, then "Kill file", then the
            // six install checks.
            Assert.Equal(Uninstalls + "Kill file\n" + Passes, Update(folder, "-ALU", "2"));
            AssertEverythingInstalled(folder);
            Assert.True(Present(folder, Service + @"script\comet.eft"));
            Assert.True(Present(folder, Service + @"script\rainbow_comet.eft"));
        }

        [Fact]
        public void ADeviceWhoseSetupIsMissingFailsItsCheckInBothModes()
        {
            const string Mouse = "{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}";
            string folder = Fresh();
            string package = PackageWithout("AacMouseSetup.exe");
            string passes = Passes.Replace(Mouse + " Check PASS", Mouse + " Check FAIL");
            // Without its setup the mouse gets no keys or DLL, so its check fails while the other
            // five pass.
            Assert.Equal(passes, Update(folder, "", "2", package));

            // A class key that the device left behind, which its missing setup can't remove.
            Registry.ClassesRoot.CreateSubKey(@"WOW6432Node\CLSID\" + Mouse).Close();
            // The leftover key makes the mouse's uninstall check fail as well.
            string uninstalls = Uninstalls.Replace(Mouse + " Check PASS", Mouse + " Check FAIL");
            Assert.Equal(uninstalls + "Kill file\n" + passes, Update(folder, "-ALU", "2", package));
            // The mouse DLL is still missing after reinstalling, since its setup is absent.
            Assert.False(Present(folder, Plugins[Mouse]));
        }

        [Fact]
        public void OtherArgumentRunsNoInstaller()
        {
            string folder = Fresh();
            // -X produces no output, no file in the working folder and no class keys in either
            // registry view.
            Assert.Equal("", Update(folder, "-X", "3"));
            Assert.Empty(Directory.GetFileSystemEntries(folder));
            Assert.False(Key(Registry.ClassesRoot, "CLSID"));
            Assert.False(Key(Registry.ClassesRoot, "WOW6432Node"));
        }
    }
}
