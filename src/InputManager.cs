/*
 * Polls the first touch each frame through Managers.Update and raises OnClickEvent with its screen
 * position when a touch begins off any UI element and input is allowed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{

    public bool canInput;
    /// <summary>
    /// Number of delays from DisableInputForDelay still pending.
    /// </summary>
    int disableCount;
    public static Action<Vector2> OnClickEvent;
    public void OnUpdate()
    {
        if (canInput)
        {
            if (Input.touchCount > 0)
            {
                // Only the Began phase counts, so holding or dragging a finger raises no further
                // clicks.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // 检测鼠标是否在UI上
                    int pointerId = Input.GetTouch(0).fingerId;
                    if (!EventSystem.current.IsPointerOverGameObject(pointerId))
                    {
                        //当发生点击事件时，可以调用该对象
                        if (OnClickEvent != null)
                        {
                            OnClickEvent(Input.GetTouch(0).position);
                        }


                    }



                }
            }
        }

    }

    void Awake()
    {
        canInput = true;
    }

    // 触摸后暂不能输入，发生动画的时间
    public void DisableInputForDelay(float delay)
    {
        // Overlapping calls are counted, so input comes back only when the last delay has run out.
        canInput = false;
        disableCount++;
        LeanTween.delayedCall(delay, () => { if (--disableCount == 0) canInput = true; });
    }

}
