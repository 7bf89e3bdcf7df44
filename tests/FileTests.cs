/*
 * Exercises the Origami.IO wrappers on real files under the per-test temp folder. OFile is checked
 * for copy, move, rename, delete and same-file tests, and ODirectory for listing by depth and
 * filter, recursive copy and rename. OTextFile is checked for reading and writing with encoding
 * detection, and OProcess for starting real processes. P builds paths under _tmp, and Names sorts
 * the results so that listing order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Origami.IO;
using Xunit;

public class FileTests : TestBase
{
    // 3x2 的真实 PNG
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==");

    string P(string rel)
    {
        return Path.Combine(_tmp, rel);
    }

    static List<string> Names<T>(List<T> items, Func<T, string> name)
    {
        return items.Select(name).OrderBy(n => n).ToList();
    }

    // 4: 文件 复制/移动/改名/同文件判断/字节/贴图尺寸
    [Fact]
    public void OFileCopyMoveRenameCompare()
    {
        // Create makes the missing folder. NameNoExtension strips an extension, and a name without
        // one stays whole.
        OFile.Create(P("in/pic.png"), Png);
        var pic = new OFile(P("in/pic.png"));
        Assert.Equal("pic", pic.NameNoExtension);
        Assert.Equal("README", new OFile(P("in/README")).NameNoExtension);
        // CopyTo creates nested target folders, and copying onto an existing file throws
        // IOException unless overwrite is true.
        OFile copy = pic.CopyTo(P("out/deep/pic.png"));
        Assert.Equal(Png, copy.GetFileBytes());
        UnityEngine.Texture2D tex = copy.GetTexture2D();
        Assert.Equal(new[] { 3, 2 }, new[] { tex.width, tex.height });
        Assert.Throws<IOException>(() => pic.CopyTo(P("out/deep/pic.png")));
        pic.CopyTo(P("out/deep/pic.png"), true);

        // 同长同时间: 不比 MD5 算同一个, 比 MD5 则不是
        byte[] other = (byte[])Png.Clone();
        // Flipping one bit of the last byte keeps the length equal, and the copied write time
        // means only the MD5 comparison can tell the files apart.
        other[other.Length - 1] ^= 1;
        OFile.Create(P("in/other.png"), other);
        File.SetLastWriteTimeUtc(P("in/other.png"), pic.LastWriteTimeUtc);
        Assert.True(pic.IsSameFile(P("in/other.png")));
        Assert.False(pic.IsSameFile(P("in/other.png"), true));
        Assert.True(pic.IsSameFile(P("in/pic.png"), true));
        // The hash comes back as 32 characters, the length of a 16-byte digest in hex.
        Assert.Equal(32, pic.MD5Hash().Length);
        // Moving the write time back 5 s makes the quick comparison fail too, and a missing file
        // is never the same.
        File.SetLastWriteTimeUtc(P("in/other.png"), pic.LastWriteTimeUtc.AddSeconds(-5));
        Assert.False(pic.IsSameFile(P("in/other.png")));
        Assert.False(pic.IsSameFile(P("in/none.png")));

        // MoveTo creates the target folders and removes the source.
        new OFile(P("in/other.png")).MoveTo(P("moved/x/other.png"));
        Assert.True(OFile.ExistsPath(P("moved/x/other.png")) && !OFile.ExistsPath(P("in/other.png")));

        // ReName keeps the extension, and returns false when the file does not exist.
        Assert.True(copy.ReName("renamed"));
        Assert.True(File.Exists(P("out/deep/renamed.png")));
        Assert.False(File.Exists(P("out/deep/pic.png")));
        Assert.False(new OFile(P("out/deep/gone.png")).ReName("x"));
        OFile.Delete(P("out/deep/renamed.png"));
        Assert.False(File.Exists(P("out/deep/renamed.png")));
    }

    // 4: 文件夹 按层/按条件列出, 复制, 改名
    [Fact]
    public void ODirectoryListCopyRename()
    {
        OFile.Create(P("src/a.txt"), new byte[] { 1 });
        OFile.Create(P("src/s1/b.png"), new byte[] { 2 });
        OFile.Create(P("src/s1/s2/c.txt"), new byte[] { 3 });
        string src = P("src");
        // Without a depth the listing recurses fully; depth 1 is the top folder only, and 2 adds
        // one level.
        Assert.Equal(new[] { "a.txt", "b.png", "c.txt" }, Names(ODirectory.GetAllFiles(src), f => f.Name));
        Assert.Equal(new[] { "a.txt" }, Names(OFile.GetAllFiles(src, 1), f => f.Name));
        Assert.Equal(new[] { "a.txt", "b.png" }, Names(new ODirectory(src).GetAllFiles(2), f => f.Name));
        Func<FileSystemInfo, bool> txt = f => f.Extension == ".txt";
        Assert.Equal(new[] { "a.txt", "c.txt" }, Names(ODirectory.GetAllFiles(src, txt), f => f.Name));
        Assert.Equal(new[] { "a.txt" }, Names(ODirectory.GetAllFiles(src, 2, txt), f => f.Name));
        Assert.Equal(new[] { "s1", "s2" }, Names(ODirectory.GetAllDirectories(src), d => d.Name));
        Assert.Equal(new[] { "s1" }, Names(new ODirectory(src).GetAllDirectories(1), d => d.Name));
        // A missing folder gives an empty list instead of an exception.
        Assert.Empty(ODirectory.GetAllFiles(P("nothing")));

        Directory.CreateDirectory(P("dst"));
        // The contents of src go straight into dst, with the subfolders kept. A second copy onto
        // the same files throws IOException.
        new ODirectory(src).CopyTo(P("dst"));
        Assert.Equal(new[] { "a.txt", "b.png", "c.txt" }, Names(ODirectory.GetAllFiles(P("dst")), f => f.Name));
        Assert.Equal(new byte[] { 3 }, File.ReadAllBytes(P("dst/s1/s2/c.txt")));
        Assert.Throws<IOException>(() => ODirectory.CopyTo(src, P("dst")));

        // 过滤也作用于文件夹: 被拒的文件夹整棵跳过
        Directory.CreateDirectory(P("dst2"));
        // The filter also sees folders: s2 is rejected with everything below it, while s1 is still
        // created even though its png is skipped.
        ODirectory.CopyTo(src, P("dst2"), f => f.Name != "s2" && f.Extension != ".png");
        Assert.Equal(new[] { "a.txt" }, Names(ODirectory.GetAllFiles(P("dst2")), f => f.Name));
        Assert.True(Directory.Exists(P("dst2/s1")));

        // 源路径未规范化也对得上; 目标夹不存在就先建
        OFile.Create(P("flat/f.txt"), new byte[] { 4 });
        ODirectory.CopyTo(P("src/../flat"), P("dst"));
        Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(P("dst/f.txt")));
        ODirectory.CopyTo(P("flat"), P("new/flat"), f => true);
        Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(P("new/flat/f.txt")));

        // ReName moves the whole tree, and returns false when the target name exists or the source
        // folder is missing.
        Assert.True(new ODirectory(P("dst2")).ReName("dst3"));
        Assert.True(Directory.Exists(P("dst3/s1")) && !Directory.Exists(P("dst2")));
        Assert.False(new ODirectory(P("dst3")).ReName("dst"));
        Assert.False(new ODirectory(P("dst9")).ReName("x"));
    }

    // 4: 文本文件 读/写/追加/编码识别
    [Fact]
    public void OTextFileReadWriteAppendEncoding()
    {
        string path = P("t/log.txt");
        // Write and WriteAppend produce UTF-8, as detected below, and Read splits the text on
        // newlines into lines.
        OTextFile.Write(path, "一\n二");
        OTextFile.WriteAppend(path, "\nthree");
        Assert.Equal(new[] { "一", "二", "three" }, OTextFile.Read(path));
        Assert.Equal(Encoding.UTF8, OTextFile.GetEncodingType(path));
        // 别处以只读共享打开着也读得出
        using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            Assert.Equal("一\n二\nthree", OTextFile.ReadToEnd(path));
        }
        // Missing files read as empty rather than throwing.
        Assert.Empty(OTextFile.Read(P("t/none.txt")));
        Assert.Equal("", OTextFile.ReadToEnd(P("t/none.txt")));

        File.WriteAllText(P("t/le.txt"), "Abc中", Encoding.Unicode);
        Assert.Equal(Encoding.Unicode, OTextFile.GetEncodingType(P("t/le.txt")));
        Assert.Equal("Abc中", OTextFile.ReadToEnd(P("t/le.txt")));
        File.WriteAllText(P("t/be.txt"), "Abc", Encoding.BigEndianUnicode);
        Assert.Equal(Encoding.BigEndianUnicode, OTextFile.GetEncodingType(P("t/be.txt")));
        Assert.Equal("Abc", OTextFile.ReadToEnd(P("t/be.txt")));
        // 首字不是 A 的 UTF-16 也认得出
        File.WriteAllText(P("t/le2.txt"), "中文", Encoding.Unicode);
        Assert.Equal(Encoding.Unicode, OTextFile.GetEncodingType(P("t/le2.txt")));
        File.WriteAllText(P("t/be2.txt"), "中文", Encoding.BigEndianUnicode);
        Assert.Equal(Encoding.BigEndianUnicode, OTextFile.GetEncodingType(P("t/be2.txt")));

        // WriteAutoEncoding keeps the file's detected encoding, here UTF-16 little-endian.
        OTextFile.WriteAutoEncoding(P("t/le.txt"), "Zz");
        Assert.Equal("Zz", File.ReadAllText(P("t/le.txt"), Encoding.Unicode));
        // 结尾截断的多字节序列
        File.WriteAllBytes(P("t/cut.txt"), new byte[] { 0x41, 0xE4, 0xB8 });
        // A file that ends in the middle of a sequence makes the read throw a plain Exception
        // instead of substituting characters.
        Assert.Throws<Exception>(() => OTextFile.ReadToEnd(P("t/cut.txt")));
        // WriteAppend does not create missing folders, unlike Create.
        Assert.Throws<DirectoryNotFoundException>(() => OTextFile.WriteAppend(P("nodir/x.txt"), "x"));
    }

    // 4: 启动真实进程
    [Fact]
    public void OProcessStartsRealProcess()
    {
        string outFile = P("proc.txt");
        // The arguments go to /bin/sh, which writes the output file. StartProcess returns the
        // Process, so the test can wait up to 10 s and then read the result.
        Process p = OProcess.StartProcess("/bin/sh", "-c \"echo hi > '" + outFile + "'\"");
        Assert.True(p.WaitForExit(10000));
        Assert.Equal("hi\n", File.ReadAllText(outFile));
        Process t = OProcess.StartProcess("/bin/false");
        Assert.True(t.WaitForExit(10000));
        // /bin/false exits with code 1, which shows the exit code is passed through.
        Assert.Equal(1, t.ExitCode);
    }
}
