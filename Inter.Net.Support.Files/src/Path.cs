/*
 * Normalizes path strings and wraps them in platform-specific path objects. ToPath picks
 * WindowsPath on Win32NT and PosixPath elsewhere. Each constructor converts separators to its own
 * style and then runs PathTrim, so the stored _path is already normalized. The wrappers convert
 * implicitly back to string and offer existence checks and FileInfo.
 */
using System;
using System.IO;

namespace Inter.Net.Support.Files
{
    public static class FilePathStringExtentions
    {
        public static DiskPath ToPath(this string path) {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return new WindowsPath(path);
            }
            else
            {
                return new PosixPath(path);
            }
        }
        /// <summary>
        /// Trims whitespace and collapses repeated separators. A leading double backslash is noted
        /// first and one backslash is added back afterwards, so a share prefix survives: "
        /// \\srv\\a//b" becomes "\srv\a/b", then "\\srv\a/b".
        /// </summary>
        public static string PathTrim(this string path)
        {
            var pt = path.Trim();
            var share = pt.StartsWith(@"\\") ? @"\" : "";
            while (pt.Contains(@"\\") || pt.Contains(@"//"))
            {

                while (pt.Contains(@"/\"))
                    pt = pt.Replace(@"/\", @"/");
                while (pt.Contains(@"\/"))
                    pt = pt.Replace(@"\/", @"/");
                while (pt.Contains(@"\\"))
                    pt = pt.Replace(@"\\", @"\");
                while (pt.Contains(@"//"))
                    pt = pt.Replace(@"//", @"/");
            }
            return share + pt;

        }

        public abstract class DiskPath
        {
            protected readonly string _path;
            protected DiskPath(string path)
            {
                _path = path;
            }
            /// <summary>
            /// A new FileInfo is built on every access rather than stored.
            /// </summary>
            public FileInfo FileInfo { get { return new FileInfo(_path); } }
            public static implicit operator string(DiskPath path)
            {
                return path._path;
            }
            public bool FileExists() {
                return new FileInfo(_path).Exists;
            }
            public bool DirectoryExists() {
                return new DirectoryInfo(_path).Exists;
            }
        }
        public class WindowsPath : DiskPath
        {
            /// <summary>
            /// Slashes become backslashes before PathTrim, so "//srv/x" keeps its share prefix as
            /// "\\srv\x".
            /// </summary>
            public WindowsPath(string path)
                : base(path.Replace(@"/", @"\").PathTrim())
            {

            }
            public override string ToString()
            {
                return _path;
            }
            public static implicit operator string(WindowsPath path)
            {
                return path.ToString();
            }
        }
        public class PosixPath : DiskPath
        {
            /// <summary>
            /// No backslash remains after the replace, so PathTrim never restores a share prefix:
            /// "\\srv\x" ends as "/srv/x".
            /// </summary>
            public PosixPath(string path)
                : base(path.Replace(@"\", @"/").PathTrim())
            {

            }
            public override string ToString()
            {
                return _path;
            }
            public static implicit operator string(PosixPath path)
            {
                return path.ToString();
            }
        }
    }
}
