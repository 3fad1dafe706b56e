/*
 * Lazy singleton that maps enum values or integer ids to prefab names and loads those prefabs from
 * Resources or, for downloadable content outside the editor, from asset bundles already loaded.
 * Instance looks for an object in the scene first and falls back to a Resources prefab. The string
 * arrays are indexed by enum value or id, so their order must match those enums and ids.
 */
using UnityEngine;

/// <summary>
/// 预加载资源配置类 单例 直接设置变量
/// </summary>
public class ResourceConfigScript : MonoBehaviour
{
    private static ResourceConfigScript _instance;

    public string[] enemyObjects;

    public string[] GunObjects;

    public string[] npcObjects;

    public string[] playerObject;

    public static ResourceConfigScript Instance()
    {

        if (_instance == null)
        {
            _instance = (ResourceConfigScript)FindObjectOfType(typeof(ResourceConfigScript));

            if (_instance == null)
            {
                // The fallback uses the component on the Resources prefab asset itself, without
                // instantiating it.
                _instance = (Resources.Load("ResourceConfigScript") as GameObject).GetComponent<ResourceConfigScript>();
            }
        }

        return _instance;
    }

    public GameObject GetEnemyObj(EnemyType et)
    {
        return Resources.Load("Prefab/Enemy/" + enemyObjects[(int)et]) as GameObject;
    }

    public GameObject GetGunObj(int gunId)
    {
        return Resources.Load("GUNS/" + GunObjects[gunId]) as GameObject;
    }

    public GameObject GetGunAnimatorObj(int gunId)
    {
       // Config row [gunId][1] decides: isNeedDownload 0 loads from Resources; otherwise the
       // editor loads a Resources copy, and builds read the gunprefab bundle, which must already
       // be loaded.
       if (ConfigData.Instance().gunConfigData[gunId][1].isNeedDownload == 0)
       {
            return Resources.Load("GUNS/GunBody/" + GunObjects[gunId] + "_GunBody") as GameObject;
       }
       else
       {
            if(Application.isEditor)
            {
                return Resources.Load("GUNS/GunBody/打包需要删除/" + GunObjects[gunId] + "_GunBody") as GameObject;
            }
            else
            {
                string error;
                AssetBundles.AssetBundle assetBundle = AssetBundles.AssetBundleManager.GetLoadedAssetBundle("gunprefab", out error);
                return assetBundle.m_AssetBundle.LoadAsset<GameObject>(GunObjects[gunId] + "_GunBody");
            }
       }
    }

    public GameObject GetNpcObj(NpcType npcType)
    {
        return Resources.Load("Prefab/NPC/" + npcObjects[(int)npcType]) as GameObject;
    }

    public GameObject GetPlayerObj(int id)
    {
        return Resources.Load("Prefab/" + playerObject[id]) as GameObject;
    }

    public GameObject GetSceneMode(string path)
    {
        
        // Same split for scene models, decided by the current chapter's isDoNotNeedDonLoad flag
        // and the sceneprefab bundle.
        if(LevelManager.instance.levelInfors[DataManager.Instance.curSelectChapterI].isDoNotNeedDonLoad)
        {
             return Resources.Load("SceneModel/" + path) as GameObject;
        }
        else
        {
            if(Application.isEditor)
            {
                return Resources.Load("SceneModel/打包需要删除/" + path) as GameObject;
            }
            else
            {
                string error;
                AssetBundles.AssetBundle assetBundle = AssetBundles.AssetBundleManager.GetLoadedAssetBundle("sceneprefab", out error);
                return  assetBundle.m_AssetBundle.LoadAsset<GameObject>(path);
            }
        }
    }
}
