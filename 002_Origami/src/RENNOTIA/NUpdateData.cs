/*
 * Update information from the server: the target version, the download base URL and the package
 * URL, plus a per-file table merged from each version's file list. AddDataItem_Up is called once
 * per version, and a later call overwrites a file's version and size, so the last listing wins.
 * GetUpdateDatas then lists the files whose persistent copy is missing or has a different size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MongoDB.Bson;
using Origami.Collections;

namespace RENNOTIA
{
    //服务器给的更新信息
    public class NUpdateData
    {
        public CsVer _updateVer;
        public string _url;
        public string _apkUrl;
        //文件 -> 所在版本, 大小 (后加的版本为准)
        public Dictionary<string, string> _itemVer = new Dictionary<string, string>();
        public Dictionary<string, int> _itemSize = new Dictionary<string, int>();
        //本机缺的文件
        public List<string> _list = new List<string>();

        public NUpdateData(BsonDocument doc)
        {
            // A missing key or a non-string value throws from the BSON accessors.
            _updateVer = new CsVer(doc["ver"].AsString);
            _url = doc["url"].AsString;
            _apkUrl = doc["apk"].AsString;
        }
        public string GetDownloadUrl(string path)
        {
            // The base URL is joined as is, so it must carry its own trailing separator.
            return _url + path;
        }
        public string GetNewApkUrl()
        {
            return _apkUrl;
        }
        //一个版本的文件表 (verData.bytes 解压后): 每行 路径:大小
        public void AddDataItem_Up(string str, string ver)
        {
            foreach (KeyValuePair<string, int> kv in ODict.CreateDict<string, int>(str, "\n", ":"))
            {
                _itemVer[kv.Key] = ver;
                _itemSize[kv.Key] = kv.Value;
            }
        }
        //持久化目录里没有或大小不对的文件要下载
        public void GetUpdateDatas(Action onEnd)
        {
            _list.Clear();
            foreach (KeyValuePair<string, int> kv in _itemSize)
            {
                FileInfo f = new FileInfo(GD.GetPath(kv.Key));
                // Size is the only check, so a file of the right length but different content is
                // not downloaded again.
                if (!f.Exists || f.Length != kv.Value)
                {
                    _list.Add(kv.Key);
                }
            }
            onEnd();
        }
    }
}
