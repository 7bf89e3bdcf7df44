/*
 * Wraps a DirectoryInfo and adds recursive helpers for listing files and subfolders, renaming, and
 * copying whole trees. Listing goes through the private LoopChildFile and LoopChildDir recursions,
 * with an optional depth limit and predicate, and each returns an empty list for a missing folder.
 * Copying first normalises the source and target paths with FixToSysPath. CopyLoop then walks the
 * source and builds each target path by swapping the source prefix inside every entry's full name.
 * The per-thread static _file holds the entry being copied and is reset at the start of each
 * public CopyTo.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Origami.IO
{
	/// <summary>
	/// 文件夹类
	/// </summary>
	public class ODirectory
	{
		/// <summary>
		/// _dir is public and every member reads it directly, so assigning it retargets the whole
		/// wrapper.
		/// </summary>
		public DirectoryInfo _dir;

		/// <summary>
		/// ThreadStatic gives each thread its own slot, so copies running on different threads do
		/// not overwrite each other's current entry.
		/// </summary>
		[ThreadStatic]
		private static FileSystemInfo _file;

		public ODirectory (string path)
		{
			_dir = new DirectoryInfo (path);
		}

		public ODirectory (DirectoryInfo dir)
		{
			_dir = dir;
		}

		public ODirectory (FileSystemInfo dir)
		{
			_dir = new DirectoryInfo (dir.FullName);
		}

		public string Name {
			get{ return _dir.Name; }
		}

		public string FullName {
			// Backslashes become forward slashes, so on Windows this form differs from
			// _dir.FullName.
			get{ return _dir.FullName.Replace ("\\", "/"); }
		}

		public bool Exists {
			get{ return _dir.Exists; }
		}

		public ODirectory Parent {
			get{ return new ODirectory (_dir.Parent); }
		}

		public ODirectory Root {
			get{ return new ODirectory (_dir.Root); }
		}

		public static void CreateDir(string fullName)
		{
			Directory.CreateDirectory (fullName);
		}

		public static void Delete (string fullName)
		{
			Directory.Delete (fullName);
		}

		/// <summary>
		/// 删除目录 重载
		/// </summary>
		public static void Delete (string fullName, bool recursive)
		{
			Directory.Delete (fullName, recursive);
		}

		public void Create ()
		{
			_dir.Create ();
		}

		public ODirectory CreateSubdirectory (string path)
		{
			return new ODirectory (_dir.CreateSubdirectory (path));
		}

		/// <summary>
		/// 删除目录 重载
		/// </summary>
		public void Delete (bool recursive)
		{
			_dir.Delete (recursive);
		}

		public void Delete ()
		{
			_dir.Delete ();
		}

		/// <summary>
		/// 重命名文件夹名
		/// </summary>
		/// <param name="newDirName">New dir name.</param>
		public bool ReName (string newDirName)
		{
			if (!Exists) {
				return false;
			}

			string path = FullName;
			// Keeps everything before the last occurrence of the folder's own name: "C:/a/b" with
			// Name "b" gives "C:/a/", to which the new name is appended.
			path = path.Substring (0, (path.LastIndexOf (Name)));
			string newDirNamePath = path + newDirName;

			// Any failure from the move, such as a target that already exists, becomes a false
			// return instead of an exception.
			try {
				this.MoveTo (newDirNamePath);
			} catch (Exception) {
				return false;
			}

			return true;
		}

		public List<OFile> GetAllFiles()
		{
			return GetAllFiles (_dir.FullName);
		}

		public List<OFile> GetAllFiles(int layerCount)
		{
			return GetAllFiles (_dir.FullName, layerCount);
		}

		private static List<OFile> LoopChildFile (string dirPath)
		{
			List<OFile> flist = new List<OFile> ();

			DirectoryInfo dir = new DirectoryInfo (dirPath);
			if (!dir.Exists) {
				return flist;
			}

			// Depth-first: the files of this folder and of every subfolder are gathered in
			// enumeration order, with no depth limit.
			foreach (var f in dir.GetFileSystemInfos()) {
				if (f is FileInfo) {
					flist.Add (new OFile (f));
				} else {
					flist.AddRange (LoopChildFile (f.FullName));
				}
			}

			return flist;
		}

		private static List<OFile> LoopChildFile (string dirPath, int layerCount)
		{
			// The count is decremented before use, so layerCount 1 returns only the files directly
			// in dirPath and 2 adds one level of subfolders. A value of 0 or less still returns
			// the top folder's files, because only the recursion is gated.
			layerCount--;
			List<OFile> flist = new List<OFile> ();

			DirectoryInfo dir = new DirectoryInfo (dirPath);
			if (!dir.Exists) {
				return flist;
			}

			foreach (var f in dir.GetFileSystemInfos()) {
				if (f is FileInfo) {
					flist.Add (new OFile (f));
				} else {
					if (layerCount > 0) {
						flist.AddRange (LoopChildFile (f.FullName, layerCount));
					}
				}
			}

			return flist;
		}

		public static List<OFile> GetAllFiles (string fullPath)
		{
			return LoopChildFile (fullPath);
		}

		public static List<OFile> GetAllFiles (string fullPath, int layerCount)
		{
			return LoopChildFile (fullPath, layerCount);
		}

		public List<OFile> GetAllFiles(Func<FileSystemInfo, bool> func)
		{
			return GetAllFiles (_dir.FullName, func);
		}

		public List<OFile> GetAllFiles(int layerCount, Func<FileSystemInfo, bool> func)
		{
			return GetAllFiles (_dir.FullName, layerCount, func);
		}

		private static List<OFile> LoopChildFile (string dirPath, Func<FileSystemInfo, bool> func)
		{
			List<OFile> flist = new List<OFile> ();

			DirectoryInfo dir = new DirectoryInfo (dirPath);
			if (!dir.Exists) {
				return flist;
			}

			foreach (var f in dir.GetFileSystemInfos()) {
				if (f is FileInfo) {
					// The predicate filters files only; every subfolder is still searched,
					// whatever func says about it.
					if (func (f)) {
						flist.Add (new OFile (f));
					}
				} else {
					flist.AddRange (LoopChildFile (f.FullName, func));
				}
			}

			return flist;
		}

		private static List<OFile> LoopChildFile (string dirPath, int layerCount, Func<FileSystemInfo, bool> func)
		{
			layerCount--;
			List<OFile> flist = new List<OFile> ();

			DirectoryInfo dir = new DirectoryInfo (dirPath);
			if (!dir.Exists) {
				return flist;
			}

			foreach (var f in dir.GetFileSystemInfos()) {
				if (f is FileInfo) {
					// As in the unlimited variant, func only filters files and layerCount only
					// limits recursion.
					if (func (f)) {
						flist.Add (new OFile (f));
					}
				} else {
					if (layerCount > 0) {
						flist.AddRange (LoopChildFile (f.FullName, layerCount, func));
					}
				}
			}

			return flist;
		}

		public static List<OFile> GetAllFiles (string fullPath, Func<FileSystemInfo, bool> func)
		{
			return LoopChildFile (fullPath, func);
		}

		public static List<OFile> GetAllFiles (string fullPath, int layerCount, Func<FileSystemInfo, bool> func)
		{
			return LoopChildFile (fullPath, layerCount, func);
		}

		public static bool ExistsPath (string path)
		{
			return Directory.Exists (path);
		}

		private static List<ODirectory> LoopChildDir (string dirPath)
		{
			List<ODirectory> dlist = new List<ODirectory> ();

			DirectoryInfo dir = new DirectoryInfo (dirPath);
			if (!dir.Exists) {
				return dlist;
			}

			foreach (var f in dir.GetFileSystemInfos()) {
				if (f is DirectoryInfo) {
					// Pre-order: each folder is added before its own descendants.
					dlist.Add (new ODirectory (f));
					dlist.AddRange (LoopChildDir (f.FullName));
				}
			}

			return dlist;
		}

		private static List<ODirectory> LoopChildDir (string dirPath, int layerCount)
		{
			layerCount--;
			List<ODirectory> dlist = new List<ODirectory> ();

			DirectoryInfo dir = new DirectoryInfo (dirPath);
			if (!dir.Exists) {
				return dlist;
			}

			foreach (var f in dir.GetFileSystemInfos()) {
				if (f is DirectoryInfo) {
					// Folders at the last allowed level are still listed and only the descent into
					// them stops, so layerCount 1 returns the direct children.
					dlist.Add (new ODirectory (f));
					if (layerCount > 0) {
						dlist.AddRange (LoopChildDir (f.FullName, layerCount));
					}
				}
			}

			return dlist;
		}

		public static List<ODirectory> GetAllDirectories (string fullName)
		{
			return LoopChildDir (fullName);
		}

		public static List<ODirectory> GetAllDirectories (string fullName, int layerCount)
		{
			return LoopChildDir (fullName, layerCount);
		}

		public List<ODirectory> GetAllDirectories ()
		{
			return LoopChildDir (_dir.FullName);
		}

		public List<ODirectory> GetAllDirectories (int layerCount)
		{
			return LoopChildDir (_dir.FullName, layerCount);
		}

		public void MoveTo (string destDirName)
		{
			// DirectoryInfo.MoveTo also updates _dir to the new location, so later calls act on
			// the moved folder.
			_dir.MoveTo (destDirName);
		}

		private static string FixToSysPath (string path)
		{
			// The trailing separator makes the later Replace swap whole path segments, e.g.
			// "D:/src" becomes "D:\src\" on Windows, "/src/" elsewhere.
			path = path.Replace ('/', Path.DirectorySeparatorChar).Replace ('\\', Path.DirectorySeparatorChar);
			if (!path.EndsWith (Path.DirectorySeparatorChar.ToString ())) {
				path += Path.DirectorySeparatorChar;
			}

			return path;
		}

		public void CopyTo (string targetDir)
		{
			// _file is static per thread, so it is shared by every instance and every copy call on
			// this thread.
			_file = null;
			if (Exists) {
				// Both paths pass through FixToSysPath so the prefix swap in CopyLoop compares
				// paths in the same form; a missing source makes this call do nothing.
				CopyLoop (_dir, FixToSysPath (FullName), FixToSysPath (targetDir));
			}
		}

		public static void CopyTo (string sourceDir, string targetDir)
		{
			_file = null;
			DirectoryInfo dir = new DirectoryInfo (sourceDir);
			if (dir.Exists) {
				CopyLoop (dir, FixToSysPath (dir.FullName), FixToSysPath (targetDir));
			}
		}

		private static void CopyLoop (DirectoryInfo dir, string sourceDir, string targetDir)
		{
			// The target folder is created before its entries are copied;
			// Directory.CreateDirectory does nothing when the folder already exists.
			FileSystemInfo[] sdirs = dir.GetFileSystemInfos ();
			Directory.CreateDirectory (targetDir);

			for (int i = 0; i < sdirs.Length; i++) {
				_file = sdirs [i];

				if (_file is DirectoryInfo) {
					DirectoryInfo newDir = (_file as DirectoryInfo);
					// Target paths come from swapping the source prefix inside each full name. The
					// folder is created before recursing so its files have somewhere to land, as the
					// top target folder is before the loop.
					Directory.CreateDirectory (newDir.FullName.Replace (sourceDir, targetDir));
					CopyLoop (newDir, sourceDir, targetDir);
				} else {
					// FileInfo.CopyTo without an overwrite flag throws when the target file
					// already exists, and that stops the rest of the copy.
					new FileInfo (_file.FullName).CopyTo (_file.FullName.Replace (sourceDir, targetDir));
				}
			}
		}

		public void CopyTo (string targetDir, Func<FileSystemInfo, bool> func)
		{
			_file = null;
			if (Exists) {
				CopyLoop (_dir, FixToSysPath (FullName), FixToSysPath (targetDir), func);
			}
		}

		public static void CopyTo (string sourceDir, string targetDir, Func<FileSystemInfo, bool> func)
		{
			_file = null;
			DirectoryInfo dir = new DirectoryInfo (sourceDir);
			if (dir.Exists) {
				CopyLoop (dir, FixToSysPath (dir.FullName), FixToSysPath (targetDir), func);
			}
		}

		private static void CopyLoop (DirectoryInfo dir, string sourceDir, string targetDir, Func<FileSystemInfo, bool> func)
		{
			FileSystemInfo[] sdirs = dir.GetFileSystemInfos ();
			Directory.CreateDirectory (targetDir);

			for (int i = 0; i < sdirs.Length; i++) {
				_file = sdirs [i];
				// The predicate sees folders as well as files; a rejected folder is skipped
				// together with its whole subtree.
				if (!func (_file)) {
					continue;
				}

				if (_file is DirectoryInfo) {
					DirectoryInfo newDir = (_file as DirectoryInfo);
					Directory.CreateDirectory (newDir.FullName.Replace (sourceDir, targetDir));
					CopyLoop (newDir, sourceDir, targetDir, func);
				} else {
					new FileInfo (_file.FullName).CopyTo (_file.FullName.Replace (sourceDir, targetDir));
				}
			}
		}

		public override string ToString ()
		{
			return _dir.ToString ();
		}
	}
}
