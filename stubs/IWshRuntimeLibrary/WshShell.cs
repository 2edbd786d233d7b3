// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary, a COM library that
// cannot be had here). Only the members the project calls: WshShell.SpecialFolders.Item and
// CreateShortcut, and the IWshShortcut properties set before Save, which writes a real
// shell-link (.lnk) file.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        IWshCollection SpecialFolders { get; }
        object CreateShortcut(string PathLink);
    }

    public interface IWshCollection
    {
        object Item(ref object Index);
    }

    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShellClass : WshShell
    {
        public IWshCollection SpecialFolders { get { return new WshSpecialFolders(); } }

        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    /// <summary>
    /// The named shell folders (Desktop, StartMenu, AllUsersStartMenu, Startup…). This machine
    /// has none, so each is a folder of that name under the root that the WSH_SPECIAL_FOLDERS
    /// environment variable names, else under the user's application-data folder.
    /// </summary>
    class WshSpecialFolders : IWshCollection
    {
        public object Item(ref object Index)
        {
            string root = Environment.GetEnvironmentVariable("WSH_SPECIAL_FOLDERS");
            if (String.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WshSpecialFolders");
            string path = Path.Combine(root, (string)Index);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName) { FullName = fullName; }

        public string FullName { get; private set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string IconLocation { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Writes the shortcut in the shell-link binary format: the 76-byte header, then the
        /// description, target (as relative path), working directory and icon as counted
        /// UTF-16 strings, and the terminal block.
        /// </summary>
        public void Save()
        {
            string[] strings = { Description, TargetPath, WorkingDirectory, IconLocation };
            uint flags = 0x80; // IsUnicode
            uint[] hasFlags = { 0x04, 0x08, 0x10, 0x40 }; // HasName, HasRelativePath, HasWorkingDir, HasIconLocation
            for (int i = 0; i < strings.Length; i++)
                if (!String.IsNullOrEmpty(strings[i])) flags |= hasFlags[i];

            using (BinaryWriter w = new BinaryWriter(File.Create(FullName)))
            {
                w.Write(0x4C);
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(flags);
                w.Write(0);               // file attributes
                w.Write(new byte[24]);    // creation, access and write times
                w.Write(0);               // file size
                w.Write(0);               // icon index
                w.Write(1);               // show normal
                w.Write(new byte[12]);    // hot key and reserved fields
                foreach (string s in strings)
                {
                    if (String.IsNullOrEmpty(s)) continue;
                    w.Write((ushort)s.Length);
                    w.Write(Encoding.Unicode.GetBytes(s));
                }
                w.Write(0);               // terminal block
            }
        }
    }
}
