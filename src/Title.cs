/*
 * Title screen. After StartWaitTime it fades the image in with a cosine ease over ImageFadeTime,
 * then loads the main GUI level. Pressing Escape while the screen is enabled stops the fade and
 * loads the main level at once. The key handler is added on enable and removed on disable so it
 * does not outlive the object.
 */
using System;
using UnityEngine;
using System.Collections;
using Object=UnityEngine.Object;

class Title : MonoBehaviour
{
    public GUITexture ImageFaded;
    public float StartWaitTime = .2f;
    public float ImageFadeTime = 2f;

    void Awake()
    {
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable()
    {
        KeyEvents.OnKeyDown += this.OnKeyDown;
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled or inactive.
    /// </summary>
    void OnDisable()
    {
        KeyEvents.OnKeyDown -= this.OnKeyDown;
    }

    private void OnKeyDown(KeyEventArgs args)
    {
        if (args.Key == KeyCode.Escape)
        {
            StopAllCoroutines();
            GameStateController.LoadGuiLevel("Main");
        }
    }

    private void Start()
    {
        StartCoroutine(FadeAndLoad(ImageFadeTime));
    }

    private IEnumerator FadeAndLoad(float fadeTime)
    {
        float startTime = Time.time + StartWaitTime;
        float endTime = startTime + ImageFadeTime;
        float t = 0;
        do
        {
            // Before startTime the raw lerp is negative and clamps to 0, so the image stays hidden
            // through the wait.
            t = Geometry.GetLerp(startTime, endTime, Time.time);
            t = Mathf.Clamp01(t);
            t = Geometry.GetLerpHalfwayCos(t);
            GuiUtil.SetAlpha(ImageFaded, t);
            yield return null;
        }
        while (Time.time < endTime);

        GameStateController.LoadGuiLevel("Main");
    }
}
