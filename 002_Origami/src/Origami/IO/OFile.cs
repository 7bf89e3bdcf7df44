/*
 * Wraps a FileInfo with helpers that create missing parent folders before writing, copying or
 * moving. It also adds renaming, content comparison, MD5 hashing, whole-file reads and texture
 * loading. The _Unity variants resolve paths given relative to the project's Assets folder through
 * GetFullPath. The static GetAllFiles overloads forward to ODirectory's listings, so both classes
 * return the same results.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Origami.IO
{
	/// <summary>
	/// 文件类
	/// </summary>
	public class OFile
	{
		private FileInfo _file;

		public OFile (string path)
		{
			_file = new FileInfo (path);
		}

		public OFile (FileInfo file)
		{
			_file = file;
		}

		public OFile (FileSystemInfo file)
		{
			_file = new FileInfo (file.FullName);
		}

		public long Length {
			get{ return _file.Length; }
		}

		/// <summary>
		/// 是否为只读
		/// </summary>
		public bool IsReadOnly {
			get{ return _file.IsReadOnly; }
			set{ _file.IsReadOnly = value; }
		}

		public string Name {
			get{ return _file.Name; }
		}

		public string NameNoExtension {
			get{ return Path.GetFileNameWithoutExtension (_file.Name); }
		}

		public string FullName {
			get{ return _file.FullName.Replace ("\\", "/"); }
		}

		public bool Exists {
			get{ return _file.Exists; }
		}

		public string DirectoryName {
			get{ return _file.DirectoryName; }
		}

		public ODirectory Directory {
			get{ return new ODirectory (_file.Directory); }
		}

		public StreamWriter AppendText ()
		{
			return _file.AppendText ();
		}

		public OFile CopyTo (string destFileName, bool overwrite)
		{
			// The wrapper for the destination is built first so its folder can be created before
			// the copy runs.
			OFile ofile = new OFile (destFileName);
			ofile.Directory.Create ();
			_file.CopyTo (destFileName, overwrite);
			return ofile;
		}

		public OFile CopyTo (string destFileName)
		{
			OFile ofile = new OFile (destFileName);
			ofile.Directory.Create ();
			// Without an overwrite flag, FileInfo.CopyTo throws when the destination exists.
			_file.CopyTo (destFileName);
			return ofile;
		}

		public FileStream Create ()
		{
			return _file.Create ();
		}

		public StreamWriter CreateText ()
		{
			return _file.CreateText ();
		}

		public void Delete ()
		{
			_file.Delete ();
		}

		public void MoveTo (string destFileName)
		{
			OFile f = new OFile (destFileName);
			// Creates the destination's folder so a move into a new path can land; FileInfo.MoveTo
			// then points _file at the new location.
			f.CreateDir ();
			_file.MoveTo (destFileName);
		}

		public FileStream Open (FileMode mode, FileAccess access, FileShare share)
		{
			return _file.Open (mode, access, share);
		}

		public FileStream Open (FileMode mode, FileAccess access)
		{
			return _file.Open (mode, access);
		}

		public FileStream Open (FileMode mode)
		{
			return _file.Open (mode);
		}

		public FileStream OpenRead ()
		{
			return _file.OpenRead ();
		}

		public StreamReader OpenText ()
		{
			return _file.OpenText ();
		}

		public FileStream OpenWrite ()
		{
			return _file.OpenWrite ();
		}

		public void CreateDir ()
		{
			this.Directory.Create ();
		}

		public string Extension {
			get{ return _file.Extension; }
		}

		/// <summary>
		/// 文件最后修改（写入）时间（时区为格林威治时间
		/// 在本地系统和互联网电脑的系统时区不一致时，使用这个最好
		/// （除非时间相差12小时）
		/// </summary>
		public DateTime LastWriteTimeUtc {
			get{ return _file.LastWriteTimeUtc; }
			set{ _file.LastWriteTimeUtc = value; }
		}

		/// <summary>
		/// 重命名此文件
		/// </summary>
		public bool ReName (string newFileName)
		{
			if (!Exists) {
				return false;
			}

			string path = FullName;
			// newFileName is given without an extension, and the current Extension is kept:
			// "C:/a/x.txt" renamed to "y" becomes "C:/a/y.txt".
			path = path.Substring (0, (path.LastIndexOf (Name)));
			string newFileNamePath = path + newFileName + Extension;

			try {
				this.MoveTo (newFileNamePath);
			} catch (Exception) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// 判断是否是同一个文件
		/// </summary>
		public bool IsSameFile (string p, bool useMd5 = false)
		{
			// Checks run from cheapest to costliest: existence, length, UTC write time, and only
			// then, if asked, the MD5 of both files. Hashing therefore runs only when everything
			// else matches, and a missing file on either side gives false.
			OFile oth = new OFile (p);
			if (!oth.Exists || !Exists) {
				return false;
			}

			if (oth.Length != Length) {
				return false;
			}

			if (oth.LastWriteTimeUtc != LastWriteTimeUtc) {
				return false;
			}

			if (useMd5 == true) {
				if (this.MD5Hash () != oth.MD5Hash ()) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 文件MD5获取
		/// </summary>
		public string MD5Hash ()
		{
			FileStream file = null;
			try {
				file = this.Open (FileMode.Open, FileAccess.Read);
				MD5 md5 = new MD5CryptoServiceProvider ();
				// The stream is closed right after hashing and again in finally, which also covers
				// the failure path; closing twice does no harm.
				byte[] retVal = md5.ComputeHash (file);
				file.Close ();
				file.Dispose ();
				StringBuilder FixString = new StringBuilder ();
				for (int i = 0; i < retVal.Length; i++) {
					// Each digest byte becomes two lowercase hex digits, so the 16-byte MD5 gives
					// a 32-character string that can be compared with ==.
					FixString.Append (retVal [i].ToString ("x2"));
				}
				return FixString.ToString ();
			} catch (Exception ex) {
				// Any failure is rethrown as a plain Exception that carries the original message,
				// so callers lose the specific exception type.
				throw new Exception ("文件MD5获取失败：" + ex.Message);
			} finally {
				if (file != null) {
					file.Close ();
					file.Dispose ();
				}
			}
		}

		/// <summary>
		/// 获取文件二进制数据
		/// </summary>
		public byte[] GetFileBytes ()
		{
			FileStream fs = null;
			try {
				fs = this.Open (FileMode.Open, FileAccess.Read);
				// The buffer is sized from the stream length and filled by one Read call.
				Byte[] bt = new Byte[fs.Length];

				fs.Read (bt, 0, (int)fs.Length);
				return bt;
			} catch (Exception ex2) {
				throw ex2;
			} finally {
				if (fs != null) {
					fs.Close ();
					fs.Dispose ();
				}
			}
		}

		/// <summary>
		/// 建立文件并写入
		/// </summary>
		public void Write (byte[] b)
		{
			CreateDir ();
			// FileInfo.Create overwrites an existing file, so Write replaces the whole content
			// rather than appending to it.
			FileStream fs = this.Create ();
			fs.Write (b, 0, b.Length);
			fs.Dispose ();
		}

		public override string ToString ()
		{
			return _file.ToString ();
		}

		public static List<OFile> GetAllFiles (string fullPath)
		{
			return ODirectory.GetAllFiles (fullPath);
		}

		public static List<OFile> GetAllFiles (string fullPath, int layerCount)
		{
			return ODirectory.GetAllFiles (fullPath, layerCount);
		}

		public static List<OFile> GetAllFiles (string fullPath, Func<FileSystemInfo, bool> func)
		{
			return ODirectory.GetAllFiles (fullPath, func);
		}

		public static List<OFile> GetAllFiles (string fullPath, int layerCount, Func<FileSystemInfo, bool> func)
		{
			return ODirectory.GetAllFiles (fullPath, layerCount, func);
		}

		public static void Create (string fullPath, byte[] b)
		{
			new OFile (fullPath).Write (b);
		}

		/// <summary>
		/// 删除单个文件
		/// 需要绝对路径
		/// </summary>
		public static void Delete (string fullPath)
		{
			// A missing file is ignored rather than raising an error.
			if (!ExistsPath (fullPath)) {
				return;
			}
			File.Delete (fullPath);
		}

		/// <summary>
		/// 判断文件是否存在
		/// </summary>
		public static bool ExistsPath (string path)
		{
			return File.Exists (path);
		}

		/// <summary>
		/// 把Unity的相对路径转换为绝对文件路径
		/// </summary>
		private static string GetFullPath (string path)
		{
			// A path that is not rooted is taken as project-relative and starting with "Assets".
			// Substring(6) drops that word, so "Assets/a.png" becomes dataPath + "/a.png".
			if(!Path.IsPathRooted(path))
			{
				//转换为以工程Assets目录为根目录的相对路径
				path = (Application.dataPath + path.Substring (6)).Replace ("\\", "/");
			}
			return path;
		}

		/// <summary>
		/// 判断文件是否存在
		/// 可以是 Assets开始的路径
		/// </summary>
		public static bool ExistsPath_Unity (string path)
		{
			// Rooted paths are checked as given; other paths go through GetFullPath first.
			return ExistsPath (GetFullPath (path));
		}

		/// <summary>
		/// 删除单个文件
		/// 可以是 Assets开始的路径
		/// </summary>
		public static void Delete_Unity (string path)
		{
			Delete (GetFullPath (path));
		}

		/// <summary>
		/// 直接得到Texture2D
		/// </summary>
		public Texture2D GetTexture2D()
		{
			// The 1x1 size is only a starting size, because Texture2D.LoadImage resizes the
			// texture to the decoded image.
			Texture2D texture = new Texture2D (1, 1);
			texture.LoadImage (GetFileBytes ());
			return texture;
		}
	}
}
