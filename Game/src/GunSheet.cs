/*
 * One exported row of gun values for a single gun level, held in CodeStage.AntiCheat obscured
 * types so the numbers stay masked in memory. ConfigData groups these rows by id and then by
 * level, and the obscured fields convert implicitly to plain int, float and string when read.
 */
using CodeStage.AntiCheat.ObscuredTypes;

// One gun at one level; ConfigData keys it [id][level], level 1 being the first.
[System.Serializable]
public class GunSheet
{
  public ObscuredInt id;
  public ObscuredString name;
  /// <summary>
  /// Together with id this forms the key, so each id needs a distinct level in every row.
  /// </summary>
  public ObscuredInt level;
  public ObscuredInt GunMain;
  public ObscuredInt gunType;
  public ObscuredFloat damage;
  public ObscuredFloat headDamage;
  public ObscuredFloat atkAdd;
  public ObscuredFloat shieldDamage;
  public ObscuredInt bulletMaxNum;
  public ObscuredInt shrapnelNum;
  public ObscuredInt gunMiddleBulletNums;
  public ObscuredInt throughNum;
  public ObscuredFloat bulletForce;
  public ObscuredFloat shootspeed;
  public ObscuredFloat shootDistance;
  public ObscuredFloat checkAttackRadius;
  public ObscuredFloat damageMinRadius;
  public ObscuredFloat damageMaxRadius;
  public ObscuredFloat damageRadiusOffsetSpeed;
  public ObscuredFloat weight;
  public ObscuredFloat UpTime;
  public ObscuredInt isdouble;
  public ObscuredInt levelLimit;
  public ObscuredInt startNum;
  public ObscuredInt clipNum;
  public ObscuredInt buyType;
  public ObscuredFloat price;
  public ObscuredInt isDiscount;
  public ObscuredInt upgradeType;
  public ObscuredFloat upgradePrice;
  public ObscuredInt madeTime;
  public ObscuredInt quickPayType;
  public ObscuredFloat quickPrice;
  public ObscuredInt isNeedDownload;
}
