/*
 * Downloads the missing files one at a time as a coroutine. Each file is fetched from the base URL
 * plus its version folder and path, then written under the persistent directory and counted in _n
 * and _size. onMsg receives the path and a progress string such as "3/10". A failed request calls
 * onTip, waits a second and retries the same file with no retry limit, so endFn runs only once
 * every file is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace RENNOTIA
{
    //普通更新: 逐个下载缺的文件到持久化目录
    public class NUpdateNormal
    {
        public NUpdateData _data;
        public List<string> _list;
        public int _sizeT;
        public int _size;
        public int _n;
        public int _nT;

        public NUpdateNormal(NUpdateData data)
        {
            _data = data;
            _list = data._list;
            // _nT is fixed here, so files added to the shared list later are not downloaded.
            _nT = _list.Count;
            for (int i = 0; i < _nT; i++)
            {
                _sizeT += data._itemSize[_list[i]];
            }
        }
        public bool NeedLoad()
        {
            return _nT > 0;
        }
        //已下载的字节
        public int GetSize()
        {
            return _size;
        }
        public IEnumerator Load(Action<string, string> onMsg, Action<string> onTip, Action endFn)
        {
            while (_n < _nT)
            {
                string path = _list[_n];
                UnityWebRequest wr = UnityWebRequest.Get(_data.GetDownloadUrl(_data._itemVer[path] + "/" + path));
                yield return wr.SendWebRequest();
                if (!string.IsNullOrEmpty(wr.error))
                {
                    //失败: 提示, 稍后重下这个文件
                    onTip(wr.error);
                    yield return new WaitForSeconds(1f);
                    continue;
                }
                byte[] b = wr.downloadHandler.data;
                string p = GD.GetPath(path);
                // Creates nested folders for paths such as "ui/a/b.ab" before writing, and the
                // write replaces any older copy.
                Directory.CreateDirectory(Path.GetDirectoryName(p));
                File.WriteAllBytes(p, b);
                _size += b.Length;
                _n++;
                onMsg(path, _n + "/" + _nT);
            }
            endFn();
        }
    }
}
