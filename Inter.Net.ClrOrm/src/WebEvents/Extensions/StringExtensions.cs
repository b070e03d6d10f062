using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Inter.Net.HttpEvents;

namespace Inter.Net.Extensions
{
    public static class StringExtensions
    {
		/// <summary>
		/// Gets the FileInfo or DirectoryInfo for the specified path relative to the root.
		/// </summary>
		/// <remarks>
		/// It prioritizes File over Directory. If neither exists, it crawls up the path to the nearest
		/// existing directory and stores the remaining segments as path parameters.
		/// </remarks>
		/// <returns>The file or directory, or null.</returns>
		/// <param name="path">Path.</param>
		/// <param name="root">Root.</param>
        public static FileSystemInfo GetWebFileSystemInfo(this string path, string root, HttpEventArgs context)
        {
            FileInfo file = new FileInfo(root + "/" + path);

            if (file.Exists) { return file; }

            DirectoryInfo directory = new DirectoryInfo(root + "/" + path);

            if (directory.Exists) { return directory; }

            return crawlUpPathToValidDirectoryInfo(path, root, context);
        }

        private static DirectoryInfo crawlUpPathToValidDirectoryInfo(this string path, string root, HttpEventArgs context, Stack<string> param = null)
        {
            Stack<string> pathParams = param ?? new Stack<string>();

            // Each pass drops the last segment and pushes it as a parameter. For "api/users/42"
            // where only api exists, 42 is pushed first, then users.
            for (IList<string> list = path.Split(new[] { "/", "\\" }, StringSplitOptions.RemoveEmptyEntries);
                 list.Count > 0;
                 list = list.Take(list.Count - 1).ToList())
            {
                var directory = new DirectoryInfo(root + "/" + string.Join("/", list));

                if (directory.Exists)
                {
                    // Stack.ToArray puts the most recent push first, so the example gives
                    // ["users", "42"] in path order. Parameters are set only when a directory is
                    // found.
                    context.Parameters = new EventParams(pathParams.ToArray(), context.Request.QueryString);

                    return directory;
                }

                pathParams.Push(list.Last());
            }

            return null;
        }

		public static FileInfo GetWebFileInfo(this string path, string root, HttpEventArgs context)
		{
		    FileSystemInfo info = path.GetWebFileSystemInfo(root, context);

		    if (info == null)
		    {
		        return null;
		    }

		    if (info is FileInfo)
		    {
		        return (info as FileInfo);
		    }

            // A directory resolves only to its index.html; without one the result is null.
            return (info as DirectoryInfo).EnumerateFiles().FirstOrDefault(f => f.Name == "index.html");
		}

		public static Dictionary<string, string> ToDictionary(this string content, char listDelimeter, char pairDelimeter)
		{
		    // Every pair must contain the pair delimiter, or l[1] throws; a repeated key makes
		    // ToDictionary throw.
		    return (from pair in content.Split(listDelimeter)
					select pair.Split(pairDelimeter))
				.ToDictionary(l => l[0], l => l[1]);
		}
    }
}
