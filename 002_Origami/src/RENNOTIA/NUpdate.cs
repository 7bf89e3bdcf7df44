/*
 * Holds update state built from the server's JSON reply. Init parses the reply into NUpdateData,
 * Init_UpdateNormal builds the downloader from its missing-file list, and Start_UpdateNormal runs
 * the download as a coroutine on NApp. The com/updatePart file marks a branch-change update in
 * progress: when _isStartUpdatePart is set, it is written with the target version before
 * downloading, and it is deleted once every file is down.
 */
using System;
using System.IO;
using MongoDB.Bson;

namespace RENNOTIA
{
    //更新
    public class NUpdate
    {
        public static NUpdateData _data;
        public static NUpdateNormal _updateNormal;
        //换分支的更新已开始
        public static bool _isStartUpdatePart;

        //服务器的回答 (json)
        public static void Init(string serverText)
        {
            _data = new NUpdateData(BsonDocument.Parse(serverText));
        }
        //换分支的更新还没下完 (标记在持久化目录, 下完删掉)
        public static bool IsUpdatePart()
        {
            return File.Exists(GD.GetPath("com/updatePart"));
        }
        public static void Init_UpdateNormal()
        {
            // Must come after Init and GetUpdateDatas, because the downloader counts the files and
            // their sizes when it is constructed.
            _updateNormal = new NUpdateNormal(_data);
        }
        public static void Start_UpdateNormal(Action<string, string> onMsg, Action<string> onTip, Action endFn)
        {
            string mark = GD.GetPath("com/updatePart");
            if (_isStartUpdatePart)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(mark));
                File.WriteAllText(mark, _data._updateVer._ver);
            }
            NApp.I.StartCoroutine(_updateNormal.Load(onMsg, onTip, () =>
            {
                if (File.Exists(mark))
                {
                    File.Delete(mark);
                }
                endFn();
            }));
        }
    }
}
