/*
 * Component holding a sprite list; a lookup returns the first non-null sprite whose name matches
 * exactly, or null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origami
{
    /// <summary>
    /// 图集: 按名字取图
    /// </summary>
    public class OAtlas : MonoBehaviour
    {
        public List<Sprite> _sprites = new List<Sprite>();

        public Sprite GetSprite(string name)
        {
            return _sprites.Find(s => s != null && s.name == name);
        }
    }
}
