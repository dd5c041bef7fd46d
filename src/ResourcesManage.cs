/*
 * Loads an asset of type T from Resources at "path/assetName", for example "SoundClip/clip_3".
 */
using UnityEngine;

public class ResourcesManage : SingleClass<ResourcesManage>
{
  
    public T loadAsset<T>(string path, string assetName) where T:UnityEngine.Object
    {
     
        return Resources.Load<T>(string.Format("{0:s}/{1:s}", path, assetName));
    }

}
