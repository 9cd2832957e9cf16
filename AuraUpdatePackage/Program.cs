/*
 * Reinstalls a set of device components and a background service by running setup programs kept
 * beside the executable, then checks registry keys and files to confirm each step. With "-ALU" as
 * the first argument, Main first removes an old component and clears each device component until
 * its 32-bit CLSID key is gone. It then removes the service through msiexec and through its own
 * setup, and continues with the same install sequence that a run with no arguments performs. Any
 * other first argument skips all work and only waits before exiting. Every external program is
 * started and waited on, so steps run strictly in order. The only shared state is the two path
 * fields plus the registry and files the setups change.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;

namespace AuraUpdatePackage
{
    /// <summary>
    /// All work is done by instance methods, so Main creates one instance and drives every step
    /// through it.
    /// </summary>
    class Program
    {
        /// <summary>
        /// With no arguments it goes straight to the install sequence. With "-ALU" it cleans up
        /// first and then installs. Any other first argument matches neither branch.
        /// </summary>
        static void Main(string[] args)
        {
            // The array order is the order in which devices are cleared and installed.
            // InstallDeviceHal and UninstallDeviceHal map each of these GUIDs to its setup
            // executable.
            string[] GuidList = new string[6] { "{5288EBE0-70CE-435D-B7D5-9E6677475484}", // AacHead
                                                "{5CB0E44F-C5D0-4DB9-815E-D179E7579FE8}", // Odd
                                                "{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}", // Mouse
                                                "{9A951164-AD91-46C3-BD8C-43A6B50407AD}", // DG
                                                "{AE9DB4C8-4F2A-4756-9B11-2F6D78C61F1A}", // KB
                                                "{D351ED35-CF17-4D9F-8202-E96D07479E1F}" }; // BB
            // This GUID is not in GuidList. It is handled by its own setup, Install_NBDTHal, and
            // always installed before the device components.
            string NBDTGuid = "{3F49AD29-52D9-46A5-A608-203D54E7D12A}";
            Program obj = new Program();
            // One retry counter shared by every loop in Main; it is reset before each loop that
            // uses it.
            int Count = 0;
            if (args != null && args.Length != 0)
            {
                if (args[0] == "-ALU")
                {
                    // Runs the old component's uninstall batch file, but only if its folder exists
                    // beside the executable.
                    obj.UninstallOldNBDTHal();
                    Count = 0;
                    for (int j = 0; j < GuidList.Length; j++)
                    {
                        // Loops, at most five passes, until the 32-bit CLSID entry for this device
                        // is gone. On even passes (Count 0, 2, 4) it runs the registered
                        // UninstallString if there is one. Otherwise it falls back to uninstall,
                        // install, uninstall through the bundled setup, which leaves a fresh
                        // UninstallString for the next pass, so the two methods alternate.
                        while (obj.GetHalx86registry(GuidList[j]) != false && Count < 5)
                        {
                            System.Threading.Thread.Sleep(500);
                            if (!obj.GetHalregistry(GuidList[j]).Equals("NULL") && Count % 2 < 1)
                            {
                                obj.uninstall_Hal(obj.GetHalregistry(GuidList[j]));
                            }
                            else
                            {
                                obj.UninstallDeviceHal(GuidList[j]);
                                obj.InstallDeviceHal(GuidList[j]); 
                                obj.UninstallDeviceHal(GuidList[j]); 
                            }
                            System.Threading.Thread.Sleep(500);
                            Count++;
                        }
                        Count = 0;
                        // PASS here means the 32-bit CLSID key is absent after at most five
                        // passes; FAIL means it survived all of them.
                        Console.WriteLine("Uninstall " + GuidList[j] + (obj.GetHalx86registry(GuidList[j]) ? " Check FAIL" : " Check PASS"));
                    }
                    // MsiUninstall adds the braces, so the product code is passed without them.
                    obj.MsiUninstall("0E536061-3B55-4D45-BF58-0BDA261C94B0"); //LS Remove
                    // The returned bool, true when the service executable is gone, is not used
                    // here.
                    obj.Uninstall_LightingService();
                    Count = 0;
                    // The do-while runs at least once: it uninstalls through the registered
                    // command, reinstalls, and stops once IsHalExisted passes. If the first
                    // install passes, Count is 1 and the loop ends; otherwise it stops after five
                    // passes.
                    do
                    {
                        obj.uninstall_Hal(obj.GetHalregistry(NBDTGuid));
                        System.Threading.Thread.Sleep(500);
                        obj.Install_NBDTHal();
                        System.Threading.Thread.Sleep(500);
                        Count++;
                    } while (obj.IsHalExisted(NBDTGuid) == false && Count < 5);
                    // The service setup and checkkb run only after the component above has been
                    // given its attempts, whether or not it passed.
                    obj.Install_LS_Service();
                    obj.CheckKB();
                    // Each device is first uninstalled through its registered command and then
                    // installed, with retries until IsHalExisted confirms both registry and file.
                    for (int j = 0; j < GuidList.Length; j++)
                    {
                        Count = 0;
                        obj.uninstall_Hal(obj.GetHalregistry(GuidList[j]));
                        // When no uninstall entry can be read at this point, whether it never
                        // existed or was just removed, the device is installed and then
                        // uninstalled once more through the new entry before the final install
                        // below.
                        if (obj.GetHalregistry(GuidList[j]) == "NULL")
                        {
                            obj.InstallDeviceHal(GuidList[j]);
                            obj.uninstall_Hal(obj.GetHalregistry(GuidList[j]));
                        }
                        System.Threading.Thread.Sleep(500);
                        obj.InstallDeviceHal(GuidList[j]);
                        System.Threading.Thread.Sleep(500);
                        // The first install counts as attempt one, so the while loop adds at most
                        // four more.
                        Count++;
                        // Count is reset for each device, so each gets up to five attempts.
                        while (obj.IsHalExisted(GuidList[j]) == false && Count < 5)
                        {
                            obj.uninstall_Hal(obj.GetHalregistry(GuidList[j]));
                            System.Threading.Thread.Sleep(500);
                            obj.InstallDeviceHal(GuidList[j]);
                            System.Threading.Thread.Sleep(500);
                            Count++;
                        }
                        Console.WriteLine(GuidList[j] + (obj.IsHalExisted(GuidList[j]) ? " Check PASS" : " Check FAIL"));
                    }
                }
            }
            else
            {
                // Default path without "-ALU": the same install sequence as the second half of the
                // branch above, but without the extra install-then-uninstall step for devices that
                // have no uninstall entry.
                Count = 0;
                do
                {
                    obj.uninstall_Hal(obj.GetHalregistry(NBDTGuid));
                    System.Threading.Thread.Sleep(500);
                    obj.Install_NBDTHal();
                    System.Threading.Thread.Sleep(500);
                    Count++;
                } while (obj.IsHalExisted(NBDTGuid) == false && Count < 5);
                obj.Install_LS_Service();
                obj.CheckKB();
                // Count is set to 0 for each device, so one device's retries never shorten
                // another's.
                for (int j = 0;j < GuidList.Length; j ++)
                {
                    Count = 0;
                    obj.uninstall_Hal(obj.GetHalregistry(GuidList[j]));
                    System.Threading.Thread.Sleep(500);
                    obj.InstallDeviceHal(GuidList[j]);
                    System.Threading.Thread.Sleep(500);
                    Count++;
                    // Example: if the check fails after the first install (Count 1), the loop
                    // retries at Count 1, 2, 3 and 4, giving five installs in total before the
                    // result is printed.
                    while (obj.IsHalExisted(GuidList[j]) == false && Count < 5)
                    {
                        obj.uninstall_Hal(obj.GetHalregistry(GuidList[j]));
                        System.Threading.Thread.Sleep(500);
                        obj.InstallDeviceHal(GuidList[j]);
                        System.Threading.Thread.Sleep(500);
                        Count++;
                    }
                    Console.WriteLine(GuidList[j] + (obj.IsHalExisted(GuidList[j]) ? " Check PASS" : " Check FAIL"));
                }
            }

            
            // Pauses two seconds before the process exits, leaving the printed results on screen.
            Thread.Sleep(2000);
        }
        /// <summary>
        /// Directory the program was loaded from. Every bundled setup path is built by plain
        /// concatenation onto it, some with a leading backslash and some without.
        /// </summary>
        string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        /// <summary>
        /// Root of the drive that holds the system directory; for example "C:\Windows\system32"
        /// gives "C:\". Install_LS_Service uses it to find the Program Files (x86) folder.
        /// </summary>
        string OSDirectory = Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar);
        public void UninstallOldNBDTHal()
        {
            // Only runs when the uninstall folder is present, so on machines without the old
            // component this method does nothing.
            if (Directory.Exists(path + "NBDTHal\\UninstallNBDTHal"))
            {
                string exe_unint = path + "NBDTHal\\UninstallNBDTHal\\uninstall.bat";
                try
                {
                    // The batch file is started directly without the shell, and the call blocks
                    // until it exits. Any exception from starting it is swallowed, so Main
                    // continues regardless.
                    Process proc = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = exe_unint,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            RedirectStandardOutput = true
                        },
                        EnableRaisingEvents = true
                    };
                    // The Exited handler closes the Process object once the child ends;
                    // WaitForExit still returns after the exit.
                    proc.Exited += new EventHandler((s, e) =>
                    {
                        Process p = (Process)s;
                        p.Close();
                    });
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Removes the installed service executable if possible and then runs the bundled service
        /// setup quietly, waiting for it to finish.
        /// </summary>
        public void Install_LS_Service()
        {
            if (Directory.Exists(path + "\\LightingService\\"))
            {
                try
                {
                    // The existing service executable is removed before the silent setup runs.
                    // File.Delete does not throw when the file is already absent. When the file
                    // can't be deleted, for example while the service runs, the setup still runs.
                    if (Directory.Exists(OSDirectory + "Program Files (x86)\\LightingService"))
                    {
                        try
                        {
                            File.Delete(OSDirectory + "Program Files (x86)\\LightingService\\LightingService.exe");
                        }
                        catch (Exception)
                        {
                            Console.WriteLine("Delete EXE FAIL");
                        }
                    }
                    // "/q" is passed to the setup, but its window is not suppressed here.
                    Process proc = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = path + "\\LightingService\\AuraServiceSetup.exe",
                            Arguments = "/q",
                            UseShellExecute = false,
                            CreateNoWindow = false,
                            RedirectStandardOutput = true
                        },
                        EnableRaisingEvents = true
                    };
                    proc.Exited += new EventHandler((s, e) =>
                    {
                        Process p = (Process)s;
                        p.Close();
                    });
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Runs the bundled checkkb program with no arguments and waits for it. Its exit code and
        /// output are not inspected.
        /// </summary>
        public void CheckKB()
        {
            if (Directory.Exists(path + "\\LightingService\\"))
            {
                try
                {
                    Process proc = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = path + "\\LightingService\\checkkb.exe",
                            Arguments = "",
                            UseShellExecute = false,
                            CreateNoWindow = false,
                            RedirectStandardOutput = true
                        },
                        EnableRaisingEvents = true
                    };
                    proc.Exited += new EventHandler((s, e) =>
                    {
                        Process p = (Process)s;
                        p.Close();
                    });
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Runs the bundled setup quietly and waits. This method has no try block, so an exception
        /// from starting the setup reaches Main.
        /// </summary>
        public void Install_NBDTHal()
        {
            if (Directory.Exists(path + "\\NBDTHal\\"))
            {
                Process proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = path + "\\NBDTHal\\AacNBDTSetup.exe",
                        Arguments = "/q",
                        UseShellExecute = false,
                        CreateNoWindow = false,
                        RedirectStandardOutput = true
                    },
                    EnableRaisingEvents = true
                };
                proc.Exited += new EventHandler((s, e) =>
                {
                    Process p = (Process)s;
                    p.Close();
                });
                proc.Start();
                proc.WaitForExit();
            }
        }
        /// <summary>
        /// Maps the GUID to its setup file in the aac folder and runs it with "/q". For a GUID
        /// outside the six listed, installExe stays empty, and any exception from the start attempt
        /// is swallowed.
        /// </summary>
        public void InstallDeviceHal(string GUID)
        {
            string installExe = "";
            if (GUID.Equals("{5288EBE0-70CE-435D-B7D5-9E6677475484}")) // Head
            {
                installExe = "AacHeadSetSetup.exe";
            }
            else if (GUID.Equals("{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}")) // Mouse
                installExe = "AacMouseSetup.exe";
            else if (GUID.Equals("{9A951164-AD91-46C3-BD8C-43A6B50407AD}")) // DG
                installExe = "AacDisplaySetup.exe";
            else if (GUID.Equals("{AE9DB4C8-4F2A-4756-9B11-2F6D78C61F1A}")) // KB
                installExe = "AacKbSetup.exe";
            else if (GUID.Equals("{5CB0E44F-C5D0-4DB9-815E-D179E7579FE8}")) // Odd
                installExe = "AacOddSetup.exe";
            else if (GUID.Equals("{D351ED35-CF17-4D9F-8202-E96D07479E1F}")) // BB
                installExe = "AacTerminalHal.exe";

            // Blocks until the setup exits. The outcome is judged only later, by IsHalExisted or
            // GetHalx86registry in Main.
            try
            {
                Process proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = path + "\\LightingService\\aac\\" + installExe,
                        Arguments = "/q",
                        UseShellExecute = false,
                        CreateNoWindow = false,
                        RedirectStandardOutput = true
                    },
                    EnableRaisingEvents = true
                };
                proc.Exited += new EventHandler((s, e) =>
                {
                    Process p = (Process)s;
                    p.Close();
                });
                proc.Start();
                proc.WaitForExit();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Uses the same GUID-to-file mapping as InstallDeviceHal, but passes " /uninstall /q" to
        /// the same setup executable.
        /// </summary>
        public void UninstallDeviceHal(string GUID)
        {
            string installExe = "";
            if (GUID.Equals("{5288EBE0-70CE-435D-B7D5-9E6677475484}")) // Head
            {
                installExe = "AacHeadSetSetup.exe";
            }
            else if (GUID.Equals("{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}")) // Mouse
                installExe = "AacMouseSetup.exe";
            else if (GUID.Equals("{9A951164-AD91-46C3-BD8C-43A6B50407AD}")) // DG
                installExe = "AacDisplaySetup.exe";
            else if (GUID.Equals("{AE9DB4C8-4F2A-4756-9B11-2F6D78C61F1A}")) // KB
                installExe = "AacKbSetup.exe";
            else if (GUID.Equals("{5CB0E44F-C5D0-4DB9-815E-D179E7579FE8}")) // Odd
                installExe = "AacOddSetup.exe";
            else if (GUID.Equals("{D351ED35-CF17-4D9F-8202-E96D07479E1F}")) // BB
                installExe = "AacTerminalHal.exe";

            // Failures are swallowed, so Main's retry loops rely only on the registry checks to
            // detect whether removal worked.
            try
            {
                Process proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = path + "\\LightingService\\aac\\" + installExe,
                        Arguments = " /uninstall /q",
                        UseShellExecute = false,
                        CreateNoWindow = false,
                        RedirectStandardOutput = true
                    },
                    EnableRaisingEvents = true
                };
                proc.Exited += new EventHandler((s, e) =>
                {
                    Process p = (Process)s;
                    p.Close();
                });
                proc.Start();
                proc.WaitForExit();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Runs msiexec from the 32-bit system folder to quietly remove a product. Example: "0E53…"
        /// becomes the arguments "/quiet /x {0E53…}".
        /// </summary>
        public void MsiUninstall(string productid)
        {
            try
            {
                Process proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "C:\\WINDOWS\\SysWOW64\\msiexec.exe ",
                        Arguments = "/quiet /x {" + productid + "}",
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardOutput = true
                    },
                    EnableRaisingEvents = true
                };
                proc.Exited += new EventHandler((s, e) =>
                {
                    Process p = (Process)s;
                    p.Close();
                });
                proc.Start();
                proc.WaitForExit();
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Runs the service setup with " /uninstall /q", then deletes the service executable.
        /// Returns true only when that file no longer exists afterwards.
        /// </summary>
        public bool Uninstall_LightingService()
        {
            Process proc = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = path + "LightingService\\AuraServiceSetup.exe",
                    Arguments = " /uninstall /q",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true
                },
                EnableRaisingEvents = true
            };
            proc.Exited += new EventHandler((s, e) =>
            {
                Process p = (Process)s;
                p.Close();
            });
            proc.Start();
            proc.WaitForExit();

            // File.Delete does not throw when the file is already absent. Only an IOException is
            // caught here.
            try
            {
                File.Delete("C:\\Program Files (x86)\\LightingService\\LightingService.exe");
                Console.WriteLine("Kill file");
            }
            catch (IOException)
            {
                Console.WriteLine("Delete EXE FAIL");
            }
            // The result comes from checking the file again, not from whether the delete call
            // succeeded.
            if (File.Exists("C:\\Program Files (x86)\\LightingService\\LightingService.exe") == true)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Reads the UninstallString of a component's instance key in the 64-bit view of
        /// HKEY_CLASSES_ROOT. Every failure returns the string "NULL", which callers compare
        /// against instead of null.
        /// </summary>
        private string GetHalregistry(string GUID)
        {
            string UninstallString = null;
            try
            {
                var key64 = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                RegistryKey curUninstallKey = key64.OpenSubKey("CLSID\\{9C9E903E-BBC7-4A0E-8326-ED6AC85B9FCC}\\Instance\\{E9BBD754-6CF4-492E-BA89-782177A2771B}\\Instance\\");
                key64.Close();
                // The subkey is opened for writing, so a denied open throws and is caught below as
                // "NULL".
                RegistryKey key = curUninstallKey.OpenSubKey(GUID, true);
                curUninstallKey.Close();
                if (key == null)
                {
                    return "NULL";
                }
                // If the value is missing, GetValue yields null and ToString throws; the catch
                // then returns "NULL".
                UninstallString = key.GetValue("UninstallString").ToString();
                key.Close();
                return UninstallString;
            }
            catch (Exception)
            {
                return "NULL";
            }
        }
        /// <summary>
        /// Returns true when the component's CLSID key exists under WOW6432Node, the 32-bit class
        /// registration. Any exception counts as absent.
        /// </summary>
        private bool GetHalx86registry(string GUID)
        {
            // This local variable hides the path field inside this method.
            string path = @"WOW6432Node\CLSID\";
            try
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(path + GUID, true);
                if (key == null)
                {
                    return false;
                }
                else
                {
                    key.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// True when the vendor key under HKEY_LOCAL_MACHINE's 32-bit software branch can be opened
        /// for writing. It is used only in the extra check for the component outside GuidList.
        /// </summary>
        private bool CheckAURAregistry()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\BRIVERIA\\AURA", true);
                if (key == null)
                {
                    return false;
                }
                else
                {
                    key.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Runs an uninstall command read from the registry; the "NULL" sentinel means there is
        /// nothing to run. The string is split on double quotes: for "\"C:\x\setup.exe\"
        /// /uninstall", part 1 is the program and part 2 is " /uninstall".
        /// </summary>
        public void uninstall_Hal(string UString)
        {
            if (!UString.Equals("NULL"))
            {
                try
                {
                    Process proc = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = UString.Split('"')[1],
                            Arguments = UString.Split('"')[2],
                            UseShellExecute = false,
                            CreateNoWindow = true,
                            RedirectStandardOutput = true
                        },
                        EnableRaisingEvents = true
                    };
                    proc.Exited += new EventHandler((s, e) =>
                    {
                        Process p = (Process)s;
                        p.Close();
                    });
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// A component counts as installed only when four keys exist: the instance key and the
        /// CLSID key, each in both the 64-bit and the 32-bit (WOW6432Node) view. IsHalFileExisted
        /// must also pass. The first missing key returns false.
        /// </summary>
        public bool IsHalExisted(string GUID)
        {
            string path = @"CLSID\{9C9E903E-BBC7-4A0E-8326-ED6AC85B9FCC}\Instance\{E9BBD754-6CF4-492E-BA89-782177A2771B}\Instance\";
            string x86path = @"WOW6432Node\CLSID\{9C9E903E-BBC7-4A0E-8326-ED6AC85B9FCC}\Instance\{E9BBD754-6CF4-492E-BA89-782177A2771B}\Instance\";
            string CLPath = @"CLSID\";
            string x86_CLPath = @"WOW6432Node\CLSID\";
            RegistryKey HalKey = Registry.ClassesRoot.OpenSubKey(path + GUID, true);
            if (HalKey != null)
            {
                HalKey.Close();
                RegistryKey x86_HalKey = Registry.ClassesRoot.OpenSubKey(x86path + GUID, true);
                if (x86_HalKey != null)
                {
                    x86_HalKey.Close();
                    RegistryKey CLKey = Registry.ClassesRoot.OpenSubKey(CLPath + GUID, true);
                    if (CLKey != null)
                    {
                        CLKey.Close();
                        RegistryKey x86_CLKey = Registry.ClassesRoot.OpenSubKey(x86_CLPath + GUID, true);
                        if (x86_CLKey != null)
                        {
                            x86_CLKey.Close();
                            // The registry alone is not enough; the component's DLL must also be
                            // on disk.
                            if (IsHalFileExisted(GUID) == true)
                            {
                                return true;
                            }
                            else return false;
                        }
                        else return false;
                    }
                    else return false;
                }
                else return false;
            }
            else return false;

        }
        /// <summary>
        /// Per GUID, checks for the installed DLL under Program Files. A GUID that matches none of
        /// the branches falls through to true.
        /// </summary>
        public bool IsHalFileExisted(string GUID)
        {
            if (GUID.Equals("{3F49AD29-52D9-46A5-A608-203D54E7D12A}"))
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\Aac_NBDT\\AacNBDTHal.dll"))
                {

                    try
                    {
                        string path = @"WOW6432Node\CLSID\{3F49AD29-52D9-46A5-A608-203D54E7D12A}";
                        // If the 32-bit CLSID key is missing, OpenSubKey returns null and the
                        // chained call throws; the catch turns that into false.
                        RegistryKey key = Registry.ClassesRoot.OpenSubKey(path).OpenSubKey("InprocServer32", true);
                        if (key != null)
                        {
                            key.Close();
                            // This component also requires the vendor key checked by
                            // CheckAURAregistry.
                            if (CheckAURAregistry() == true)
                            {
                                return true;
                            }
                            else return false;
                        }
                        else return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else return false;
            }
            else if (GUID.Equals("{5288EBE0-70CE-435D-B7D5-9E6677475484}")) //AacHeadSet
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\AacHeadSet\\AacAudioHal.dll"))
                {
                    return true;
                }
                else return false;
            }
            else if (GUID.Equals("{5CB0E44F-C5D0-4DB9-815E-D179E7579FE8}"))
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\AacOdd\\AacOddHal_x86.dll"))
                {
                    return true;
                }
                else return false;
            }
            else if (GUID.Equals("{68AB32E8-9C2B-4494-9921-E4E68F8B32A5}"))
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\Aac_Mouse\\AacMouseHal_x86.dll"))
                {
                    return true;
                }
                else return false;
            }
            else if (GUID.Equals("{9A951164-AD91-46C3-BD8C-43A6B50407AD}"))
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\AacDisplayHal\\AacDisplayHal_x86.dll"))
                {
                    return true;
                }
                else return false;
            }
            else if (GUID.Equals("{AE9DB4C8-4F2A-4756-9B11-2F6D78C61F1A}"))
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\Aac_Keyboard\\AacKbHal_x86.dll"))
                {
                    return true;
                }
                else return false;
            }
            else if (GUID.Equals("{D351ED35-CF17-4D9F-8202-E96D07479E1F}"))
            {
                if (File.Exists("C:\\Program Files\\BRIVERIA\\AacTerminalHal\\AacStripBusHal_x86.dll"))
                {
                    return true;
                }
                else return false;
            }
            // Reached only for GUIDs with no file check, which are therefore treated as present.
            return true;
        }
    }
}
