/*
 * Scrolls the renderer's main texture offset at a per-second speed, optionally on unscaled time,
 * and wraps each axis by whole units. OnEnable reloads the speed from x and y, and setMove can
 * replace it until the next enable.
 */
using UnityEngine;

public class ChangeMaterialOffest : MonoBehaviour {
    public float x;
    public float y;
    Renderer thisRenderer;
    private Vector2 offset = Vector2.zero;

    public bool isIgnoreTimeScale;

    void Awake()
    {
        thisRenderer = GetComponent<Renderer>();
        thisRenderer.material.mainTextureOffset = Vector2.zero;
    }
    private float MoveX;
    private float MoveY;
    void OnEnable()
    {
        MoveX = x;
        MoveY = y;
    }

    void Update()
    {
        if (isIgnoreTimeScale == true)
        {
            offset = new Vector2(offset.x + MoveX * Time.unscaledDeltaTime, offset.y + MoveY * Time.unscaledDeltaTime);
        }else{
            offset = new Vector2(offset.x + MoveX * Time.deltaTime, offset.y + MoveY * Time.deltaTime);
        }
        // A whole-unit shift keeps the offset within about -1 to 1; for example, at x = 0.5 an
        // offset of 0.99 plus 0.02 becomes 1.01, then 0.01.
        if (offset.x > 1)
        {
            offset.x--;
        }
        else if (offset.x < -1)
        {
            offset.x++;
        }
        if (offset.y > 1)
        {
            offset.y--;
        }
        else if (offset.y < -1)
        {
            offset.y++;
        }

        thisRenderer.sharedMaterial.mainTextureOffset = offset;
    }
    public void setMove(float moveX, float moveY)
    {
        MoveX = moveX;
        MoveY = moveY;
    }
}
