/*
 * Shakes the object it is added to. Start records the position, and each Update offsets it
 * randomly by up to shakeLevel × 0.05 on x and y, so 0.05 units at level 1. Once setShakeTime has
 * passed, it restores the position and removes the component.
 */
using UnityEngine;

// 相机震动：在起始位置附近随机偏移，时间到后复位并移除自己
public class ShakeCamera : MonoBehaviour
{
    public float shakeLevel = 1f;
    public float setShakeTime = 0.5f;
    private float time = 0;
    private Vector3 origin;
    private static System.Random random = new System.Random();

    void Start()
    {
        origin = transform.position;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time >= setShakeTime)
        {
            transform.position = origin;
            Destroy(this);
            return;
        }
        float range = shakeLevel * 0.05f;
        float x = (float)(random.NextDouble() * 2 - 1) * range, y = (float)(random.NextDouble() * 2 - 1) * range;
        transform.position = origin + new Vector3(x, y, 0);
    }
}
