/*
 * Pairs one promotion's game data with its icon, image and banner textures and an isDone flag that
 * starts false.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PromotionDataVO
{

    public GameShowData gameData;
    public Texture2D iconTexture;
    public Texture2D imgTexture;
    public Texture2D bannerTexture;
    public bool isDone;

    public PromotionDataVO()
    {

        isDone = false;

    }

    public override string ToString()
    {
        // gameData must be assigned before this runs, because its fields are read directly.
        return "link:" + gameData.downloadUrl + " id:" + gameData.id;
    }
}
