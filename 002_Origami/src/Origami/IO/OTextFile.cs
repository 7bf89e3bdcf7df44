/*
 * Reads and writes whole text files, and picks an encoding by inspecting the file's bytes when
 * none is given.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Origami.IO
{
	public class OTextFile
	{
		public OTextFile ()
		{
		}

		public static List<string> Read (string filePath)
		{
			// Detection opens the file separately before the read; for a missing file it yields
			// UTF8, and Read then returns an empty list.
			return Read (filePath, GetEncodingType (filePath));
		}

		public static List<string> Read (string filePath, Encoding encoding)
		{
			List<string> logs = new List<string> ();
			if (!File.Exists (filePath)) {
				return logs;
			}

			//兼容Encoding.UTF8编码
			StreamReader sr = new StreamReader (filePath, encoding);
			string line = sr.ReadLine ();
			while (line != null) {
				logs.Add (line);
				line = sr.ReadLine ();
			}
			sr.Dispose ();
			return logs;
		}

		public static string ReadToEnd (string filePath)
		{
			return ReadToEnd (filePath, GetEncodingType (filePath));
		}

		public static string ReadToEnd (string filePath, Encoding encoding)
		{
			string result = string.Empty;
			if (!File.Exists (filePath)) {
				return result;
			}

			//兼容Encoding.UTF8编码
			StreamReader sr = new StreamReader (filePath, encoding);

			result = sr.ReadToEnd ();

			sr.Dispose ();
			return result;
		}

		public static void Write (string filePath, string msg)
		{
			Write (filePath, msg, Encoding.UTF8);
		}

		public static void WriteAutoEncoding (string filePath, string msg)
		{
			// Reuses the encoding detected from the existing file, or UTF8 when the file does not
			// exist yet, so a rewrite keeps the detected encoding.
			Write (filePath, msg, GetEncodingType (filePath));
		}

		public static void Write (string filePath, string msg, Encoding encoding)
		{
			new OFile (filePath).CreateDir ();
			// FileMode.Create truncates an existing file, so msg replaces its content.
			FileStream fs = new FileStream (filePath, FileMode.Create);
			StreamWriter sw = new StreamWriter (fs, encoding);
			sw.Write (msg);

			sw.Dispose ();
		}

		public static void WriteAppend (string filePath, string msg)
		{
			WriteAppend (filePath, msg, Encoding.UTF8);
		}

		public static void WriteAppend (string filePath, string msg, Encoding encoding)
		{
			// FileMode.Append creates the file when it is missing, but not its folder, unlike
			// Write.
			FileStream fs = new FileStream (filePath, FileMode.Append);
			StreamWriter sw = new StreamWriter (fs, encoding);
			sw.Write (msg);
			sw.Dispose ();
		}

		public static Encoding GetEncodingType (string path)
		{
			OFile file = new OFile (path);
			if (!file.Exists) {
				return Encoding.UTF8;
			}

			FileStream fileStream = file.OpenRead ();

			//标点符号在UTF8下是3个byte EF BB BF
			Encoding result = GetEncodingType (fileStream);

			fileStream.Dispose ();
			return result;
		}

		public static Encoding GetEncodingType (FileStream fs)
		{
			Encoding r = Encoding.Default; // 默认GB2312
			BinaryReader br = new BinaryReader (fs, Encoding.Default);
			// The whole file is read as the sample, so detection cost grows with file size.
			int.TryParse (fs.Length.ToString (), out int numFileSize);
			byte[] sampleBytes = br.ReadBytes (numFileSize);
			// IsUTF8Bytes is tried before the BOM checks, so plain ASCII text also comes back as
			// UTF8. FE FF marks big-endian UTF-16 and FF FE little-endian UTF-16; anything else
			// keeps Encoding.Default.
			if (IsUTF8Bytes (sampleBytes) || (sampleBytes [0] == 0xEF && sampleBytes [1] == 0xBB && sampleBytes [2] == 0xBF)) {
				r = Encoding.UTF8;
			} else if (sampleBytes [0] == 0xFE && sampleBytes [1] == 0xFF) {
				r = Encoding.BigEndianUnicode;
			} else if (sampleBytes [0] == 0xFF && sampleBytes [1] == 0xFE) {
				r = Encoding.Unicode;
			}
			br.Close ();
			return r;
		}

		private static bool IsUTF8Bytes (byte[] data)
		{
			int charByteCounter = 1;
			byte curByte;
			for (int i = 0; i < data.Length; i++) {
				curByte = data [i];
				if (charByteCounter == 1) {
					if (curByte >= 0x80) {
						// The lead byte's leading 1 bits give the sequence length: 0xE4 (11100100)
						// gives 3, so the next two bytes must match 10xxxxxx. A lone 10xxxxxx lead
						// byte leaves the count at 1 and fails.
						while (((curByte <<= 1) & 0x80) != 0) {
							charByteCounter++;
						}

						if (charByteCounter == 1 || charByteCounter > 6) {
							return false;
						}
					}
				} else {
					if ((curByte & 0xC0) != 0x80) {
						return false;
					}
					charByteCounter--;
				}
			}
			// Data that ends in the middle of a sequence throws instead of returning false.
			if (charByteCounter > 1) {
				throw new Exception ("非预期的byte格式");
			}
			return true;
		}
	}
}
