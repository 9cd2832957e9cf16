// Stand-in for the vendor's installers, which can't be had here: the plug-in setups in
// LightingService/aac/ and NBDTHal/, the old NBDT uninstaller NBDTHal/UninstallNBDTHal/uninstall.bat
// and the lighting service setup LightingService/AuraServiceSetup.exe. One program is copied under
// each of those names and chooses what it installs by its own file name. "/q" installs, "/uninstall"
// (and uninstall.bat) removes what "/q" made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Installer
{
    class Program
    {
        const string NBDTGuid = "{3F49AD29-52D9-46A5-A608-203D54E7D12A}";
        const string InstanceList = @"CLSID\{9C9E903E-BBC7-4A0E-8326-ED6AC85B9FCC}\Instance\{E9BBD754-6CF4-492E-BA89-782177A2771B}\Instance\";
        const string AuraKey = @"SOFTWARE\WOW6432Node\BRIVERIA\AURA";

        // Plug-in setups: the GUID each registers and the DLL file it installs.
        static readonly Dictionary<string, string[]> Plugins = new Dictionary<string, string[]>
        {
            { "AacNBDTSetup.exe", new[] { NBDTGuid, @"C:\Program Files\BRIVERIA\Aac_NBDT\AacNBDTHal.dll" } },
            { "uninstall.bat", new[] { NBDTGuid, @"C:\Program Files\BRIVERIA\Aac_NBDT\AacNBDTHal.dll" } },
            { "AacHeadSetSetup.exe", new[] { "{5288EBE0-70CE-435D-B7D5-9E6677475484}", @"C:\Program Files\BRIVERIA\AacHeadSet\AacAudioHal.dll" } },
            { "AacOddSetup.exe", new[] { "{5CB0E44F-C5D0-4DB9-815E-D179E7579FE8}", @"C:\Program Files\BRIVERIA\AacOdd\AacOddHal_x86.dll" } },
            { "AacMouseSetup.exe", new[] { "{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}", @"C:\Program Files\BRIVERIA\Aac_Mouse\AacMouseHal_x86.dll" } },
            { "AacDisplaySetup.exe", new[] { "{9A951164-AD91-46C3-BD8C-43A6B50407AD}", @"C:\Program Files\BRIVERIA\AacDisplayHal\AacDisplayHal_x86.dll" } },
            { "AacKbSetup.exe", new[] { "{AE9DB4C8-4F2A-4756-9B11-2F6D78C61F1A}", @"C:\Program Files\BRIVERIA\Aac_Keyboard\AacKbHal_x86.dll" } },
            { "AacTerminalHal.exe", new[] { "{D351ED35-CF17-4D9F-8202-E96D07479E1F}", @"C:\Program Files\BRIVERIA\AacTerminalHal\AacStripBusHal_x86.dll" } },
        };

        static readonly string[] ServiceFiles =
        {
            @"C:\Program Files (x86)\LightingService\LightingService.exe",
            @"C:\Program Files (x86)\LightingService\script\comet.eft",
            @"C:\Program Files (x86)\LightingService\script\rainbow_comet.eft",
        };

        [DllImport("libc")] static extern int creat(string path, int mode);
        [DllImport("libc")] static extern int close(int fd);

        static void Main(string[] args)
        {
            string self = Assembly.GetEntryAssembly().Location;
            string name = self.Substring(self.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            bool remove = name == "uninstall.bat" || Array.IndexOf(args, "/uninstall") >= 0;

            if (name == "AuraServiceSetup.exe")
            {
                foreach (string file in ServiceFiles)
                {
                    if (remove) File.Delete(file);
                    else Create(file);
                }
            }
            else if (Plugins.TryGetValue(name, out string[] plugin))
            {
                if (remove) Uninstall(plugin[0], plugin[1]);
                else Install(plugin[0], plugin[1], "\"" + self + "\" /uninstall /q");
            }
        }

        static void Install(string guid, string dll, string uninstallString)
        {
            foreach (string view in new[] { "", @"WOW6432Node\" })
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(view + InstanceList + guid))
                {
                    key.SetValue("UninstallString", uninstallString);
                }
                Registry.ClassesRoot.CreateSubKey(view + @"CLSID\" + guid).Close();
            }
            if (guid == NBDTGuid)
            {
                Registry.ClassesRoot.CreateSubKey(@"WOW6432Node\CLSID\" + guid + @"\InprocServer32").Close();
                Registry.LocalMachine.CreateSubKey(AuraKey).Close();
            }
            Create(dll);
        }

        static void Uninstall(string guid, string dll)
        {
            foreach (string view in new[] { "", @"WOW6432Node\" })
            {
                Registry.ClassesRoot.DeleteSubKeyTree(view + InstanceList + guid, false);
                Registry.ClassesRoot.DeleteSubKeyTree(view + @"CLSID\" + guid, false);
            }
            if (guid == NBDTGuid)
            {
                Registry.LocalMachine.DeleteSubKeyTree(AuraKey, false);
            }
            File.Delete(dll);
        }

        // Creates the file under its literal name in the working folder, which stands in for drive C:.
        // File.Create can't while MONO_IOMAP is set: it maps the drive-letter path and fails.
        static void Create(string path)
        {
            close(creat(path, Convert.ToInt32("644", 8)));
        }
    }
}
