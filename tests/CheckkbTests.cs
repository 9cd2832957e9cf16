/*
 * Runs the built checkkb program with KEYBOARD_TYPE set and LD_LIBRARY_PATH removed, then checks
 * its exit code, what it prints and which of the two seeded lighting scripts are left.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class CheckkbTests
    {
        const string Scripts = @"C:\Program Files (x86)\LightingService\script\";
        static readonly string Checkkb = Path.Combine(Programs.Output("checkkb"), "checkkb.exe");

        // A fresh working folder holding the two lighting scripts under their literal C: names.
        static string FolderWithScripts()
        {
            string folder = Programs.NewFolder();
            // Under Mono on Unix the backslashes are ordinary characters, so each script is a
            // single flat file in the folder.
            File.WriteAllText(Path.Combine(folder, Scripts + "comet.eft"), "");
            File.WriteAllText(Path.Combine(folder, Scripts + "rainbow_comet.eft"), "");
            return folder;
        }

        /// <summary>
        /// A null value makes Programs.Run drop LD_LIBRARY_PATH, so checkkb runs without it.
        /// </summary>
        static (int Code, string Output) Run(string exe, string folder, string keyboard) =>
            Programs.Run(exe, "", folder, new Dictionary<string, string> { { "KEYBOARD_TYPE", keyboard }, { "LD_LIBRARY_PATH", null } });

        [Fact]
        public void PrintsTheModelAndKeepsTheScripts()
        {
            string folder = FolderWithScripts();
            Assert.Equal((0, "2\n"), Run(Checkkb, folder, "2"));
            Assert.True(File.Exists(Path.Combine(folder, Scripts + "comet.eft")));
            Assert.True(File.Exists(Path.Combine(folder, Scripts + "rainbow_comet.eft")));
        }

        [Fact]
        public void ModelThreeDeletesTheTwoScripts()
        {
            string folder = FolderWithScripts();
            Assert.Equal((0, "3\n"), Run(Checkkb, folder, "3"));
            // Empty means both seeded files are gone and nothing new was written.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }

        [Fact]
        public void UnknownModelOrMissingLibraryPrintsNothing()
        {
            // Model 7 prints nothing, even in a folder with no scripts.
            Assert.Equal((0, ""), Run(Checkkb, Programs.NewFolder(), "7"));

            string alone = Programs.NewFolder();
            // The lone copy has none of the files that sit beside checkkb.exe in its build output,
            // yet still exits 0.
            File.Copy(Checkkb, Path.Combine(alone, "checkkb.exe"));
            Assert.Equal((0, ""), Run(Path.Combine(alone, "checkkb.exe"), alone, "2"));
        }
    }
}
