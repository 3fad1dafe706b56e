/*
 * Holds sprite lookup tables filled in the inspector and exposes the component through a static
 * instance set in Awake. Reward and enemy card sprites are found by linear search on their type,
 * gun sprites by list index, and award goal sprites through a dictionary built in Awake from
 * sprite names.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ImageSpriteMess
{
    public  ItemIdEnum imgType;

    public Sprite curSprite;

}


[System.Serializable]
public class GunIconSpriteMess
{
    public int gunId;

    [CNName("枪械ICON")]
    public Sprite curGunIcon;

    [CNName("枪械彩图")]
    public Sprite curGunImage;

}
[System.Serializable]
public class EnemyCardSpriteMess
{
    public EnemyCardImg imgType;

    public Sprite curSprite;
}


public class ImageManager : MonoBehaviour {

    public static ImageManager instance;

    public List<ImageSpriteMess> rewardImgList;

    public List<GunIconSpriteMess> gunIconList;

    public List<EnemyCardSpriteMess> enemyCardList;

	// Use this for initialization
	void Awake () {

        instance = this;

        Init();
    }

    void Init()
    {
        for(int i = 0; i < AwardGoalList.Count; i++)
        {
            // Keys are the sprites' names, and Dictionary.Add throws on a duplicate name.
            AwardGoalDic.Add(AwardGoalList[i].name, AwardGoalList[i]) ;
        }
    }

    public ImageSpriteMess ReturnImageSprite(ItemIdEnum item)
    {
        // If no type matches, a fresh entry with a null sprite is returned; otherwise the first
        // match wins.
        ImageSpriteMess spriteMess =new ImageSpriteMess() ;
        for (int i = 0; i < rewardImgList.Count; i++)
        {
            if (item == rewardImgList[i].imgType)
            {
                spriteMess = rewardImgList[i];
                break;
            }
        }
        return spriteMess;
    }

    public GunIconSpriteMess ReturnImageSprite(int gunId)
    {
        // The gun id is used directly as a list index, so entries must be ordered by id. An id
        // past the end or a null slot falls back to entry 0; for example, id 12 in a 10-entry list
        // returns entry 0.
        if (gunIconList.Count > gunId && gunIconList[gunId] != null)
            return gunIconList[gunId];
        else
            return gunIconList[0];
    }
    public EnemyCardSpriteMess ReturnImageSprite(EnemyCardImg ty)
    {
        // Same search as for rewards: the first match, or an empty entry with a null sprite.
        EnemyCardSpriteMess spriteMess = new EnemyCardSpriteMess();
        for (int i = 0; i < enemyCardList.Count; i++)
        {
            if (ty == enemyCardList[i].imgType)
            {
                spriteMess = enemyCardList[i];
                break;
            }
        }
        return spriteMess;
    }

    [SerializeField]
    List<Sprite> AwardGoalList;
    Dictionary<string, Sprite> AwardGoalDic = new Dictionary<string, Sprite>();

    public Sprite ReturnAwardGoalMess(AwardLevelGoalType type)
    {
        // The enum member's name is the key, so each member needs a sprite with exactly that name;
        // a missing one throws KeyNotFoundException.
        return AwardGoalDic[type.ToString()];
    }

}
