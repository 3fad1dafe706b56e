/*
 * Counts life down by frame time and destroys the shell casing once life reaches zero or below; a
 * non-positive life is destroyed on the first frame.
 */
using UnityEngine;

/// <summary>
/// 弹壳 
/// </summary>
public class Shell : MonoBehaviour
{
    private Transform m_Transform;

    public float life;


    private void Awake()
    {
        m_Transform = transform;
    }

    private void Update()
    {
        if (life <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            life -= Time.deltaTime;
        }
    }
}
