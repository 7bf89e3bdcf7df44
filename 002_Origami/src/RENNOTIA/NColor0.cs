/*
 * Builds Unity colors from 0–255 channel numbers: NewColor stores the raw values in a Color, then
 * divides each channel by 255 in place, so (126, 122, 122, 255) becomes about (0.494, 0.478,
 * 0.478, 1).
 */
using CG;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using UnityEngine;
using ZEx;

namespace RENNOTIA
{
    //颜色扩展
    public class NColor0
    {
        public static Color Ashing = NewColor(254, 0, 0, 255);
        public static Color AshingText = NewColor(126, 122, 122, 255);
        //普通灰白色字体颜色

        public static Color NewColor(float r, float g, float b, float a = 255)
        {
            Color c = new Color(r, g, b, a);
            FixColor(ref c);
            return c;
        }

        //================================================================================
        //工具
        public static void FixColor(ref Color c)
        {
            c.r /= 255f;
            c.g /= 255f;
            c.b /= 255f;

            // Alpha is scaled only when positive, so an alpha of 0 stays 0.
            if (c.a > 0)
            {
                c.a /= 255f;
            }
        }
    }
}
