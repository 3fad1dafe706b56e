using UnityEngine;

public class ChangeMaterialOffest : MonoBehaviour {
    public float x;
    public float y;
    Renderer thisRenderer;
    private Vector2 V2 = Vector2.zero;

    public bool isIgnoreTimeScale;

    /// <summary>
    /// Reading material makes a per-renderer copy, while Update writes sharedMaterial, which can be
    /// a different material.
    /// </summary>
    void Awake()
    {
        thisRenderer = GetComponent<Renderer>();
        thisRenderer.material.mainTextureOffset = Vector2.zero;
    }
    private float MoveX;
    private float MoveY;
    /// <summary>
    /// Resets speeds to the inspector values on enable, discarding any speed set through setMove.
    /// </summary>
    void OnEnable()
    {
        MoveX = x;
        MoveY = y;
    }

    void Update()
    {
        if (isIgnoreTimeScale == true)
        {
            V2 = new Vector2(V2.x + MoveX * Time.unscaledDeltaTime, V2.y + MoveY * Time.unscaledDeltaTime);
        }else{
            V2 = new Vector2(V2.x + MoveX * Time.deltaTime, V2.y + MoveY * Time.deltaTime);
        }
        // Wraps the offset back by one whole tile, which looks the same on a repeating texture,
        // keeping it within about -1..1; for example 1.02 becomes 0.02.
        if (V2.x > 1)
        {
            V2.x--;
        }
        else if (V2.x < -1)
        {
            V2.x++;
        }
        if (V2.y > 1)
        {
            V2.y--;
        }
        else if (V2.y < -1)
        {
            V2.y++;
        }

        thisRenderer.sharedMaterial.mainTextureOffset = V2;
    }
    public void setMove(float moveX, float moveY)
    {
        MoveX = moveX;
        MoveY = moveY;
    }
}
