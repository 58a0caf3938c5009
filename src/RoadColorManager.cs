/*
 * Every five seconds picks a new random color and tweens the roads' emission from the old color to
 * it over five seconds, writing the blended color times 2 to the power of intensity to each listed
 * renderer material.
 */
using System;
using UnityEngine;

public class RoadColorManager : MonoBehaviour
{
    public RoadColorInfo[] roadColorInfos;

    public float intensity;

    public Color[] colors = new Color[] { Color.blue, Color.cyan, Color.green, Color.red, Color.yellow };

    public Color curColor;

    private float factor;

    private const float durationTime = 5;

    private int frame;

    void Awake()
    {
        Settings();
    }

    private void Settings()
    {

    }

    void Start()
    {
        Init();
    }

    private void Init()
    {
        // Computed once, so later changes to intensity have no effect; intensity 1 gives factor 2.
        factor = Mathf.Pow(2, intensity);
        InvokeRepeating("SetRoadsColor", 0, durationTime);
    }

    private void SetRoadsColor()
    {
        Color from = curColor;

        ResetColor();

        iTween.ValueTo(gameObject, iTween.Hash(
            // (float)type => value  (Color)value
            "from", from,
            "to", curColor,

            // float "time"完成动画要用的时间 (单位：秒)
            "time", durationTime,

            // Reference "onupdatetarget"(或简写为"onupdateTarget")指定一个跟踪onupdate动作 中需要调用的方法的GameObject (如果没有定义，默认等于动画作用的对象)
            "onupdatetarget", gameObject,

            // string "onupdate"在onupdatetarget物体中需要调用的方法(被调用的方法必须包含一 个类型为方法的函数)
            "onupdate", "onupdateRoads"));
    }

    private void onupdateRoads(Color _value)
    {
        frame++;
        // The counter throttles material writes to every fifth tween update.
        if (frame % 5 == 0)
        {
            foreach (var item in roadColorInfos)
            {
                item.renderer.materials[item.materialIndex].SetColor("_EmissionColor", _value * factor);
            }
        }
    }

    private void ResetColor()
    {
        Color color;
        // Retries until the pick differs from curColor, so colors needs an entry other than
        // curColor or the loop never ends.
        do
        {
            color = colors[UnityEngine.Random.Range(0, colors.Length)];
        }
        while (curColor == color);
        curColor = color;
    }
}
