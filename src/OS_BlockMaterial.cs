/*
 * Lazily caches block materials loaded from "Map/Block/Materials" by id, and supplies a fixed list
 * of eight colors indexed by the same material id.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_BlockMaterial : SingleClass<OS_BlockMaterial> {

    private Dictionary<int, Material> _materialDic;
    private Dictionary<int,Material> materialDic {
        get {
            if (_materialDic == null) {
                _materialDic = new Dictionary<int, Material>();
            }
            return _materialDic;
        }
    }

    /// <summary>
    /// Each eight-digit hex string is split into two-digit red, green and blue bytes, each scaled
    /// to 0..1. The last pair is not read, and the three-argument Color constructor sets alpha to
    /// 1, so every color is opaque.
    /// </summary>
    private List<Color> _colorList;
    private List<Color> colorList {
        get {
            if (_colorList == null) {
                _colorList = new List<Color>();
               string[] colors = new string[]{ "782CBCFF", "15389EFF", "CE284BFF", "FFBD00FF", "FF6400FF", "ECC800FF", "00F4FFFF", "FFABABFF" };
                foreach (string s in colors) {
                    byte r = byte.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                    byte g = byte.Parse(s.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    byte b = byte.Parse(s.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                    _colorList.Add(new Color(r / 255.0f, g / 255.0f, b / 255.0f));
                }
            }
            return _colorList;
        }
    }

    /// <summary>
    /// Loads the asset named by the id's decimal text only on the first request; for example, id 3
    /// loads "3". Later calls return the cached material.
    /// </summary>
    public Material getBlockMaterial(int materialId) {
        if (!materialDic.ContainsKey(materialId)) {
            Material m = SingleClass<ResourcesManage>.Manage.loadAsset<Material>("Map/Block/Materials", materialId.ToString());
            materialDic.Add(materialId, m);
        }
        return materialDic[materialId];
    }

    /// <summary>
    /// Only ids 0 to 7 are valid, because the list is indexed directly.
    /// </summary>
    public Color getBlockLifeColor(int materialId) {
        return colorList[materialId];
    }
}
