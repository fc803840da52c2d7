/*
 * Walks the object sideways while move is set. Left keys add -1 and right keys add +1, so holding
 * both cancels out, and x is clamped to [left, right].
 */
using System;
using UnityEngine;

// move为true时在[left, right]内左右行走
public class PlayerController : MonoBehaviour
{
    public bool move = false;
    public float left = -29f;
    public float right = 29f;
    // 每秒移动距离
    private const float speed = 8f;

    void Update()
    {
        if (!move)
            return;
        float dir = 0;
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            dir -= 1;
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            dir += 1;
        if (dir == 0)
            return;
        Vector3 pos = transform.position;
        // With a deltaTime of 0.02, one frame moves 8 × 0.02 = 0.16 units before clamping.
        pos.x = Math.Max(left, Math.Min(right, pos.x + dir * speed * Time.deltaTime));
        transform.position = pos;
    }

    // 停止行走（对话时）
    public void Idle()
    {
        move = false;
    }
}
