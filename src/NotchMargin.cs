/*
 * Shifts a RectTransform once at Start so it clears the screen's safe-area insets on the chosen
 * sides, plus an extra delta per side. In the editor, it uses a simulated normalized safe area
 * scaled to the current screen size instead of Screen.safeArea.
 */
using System.Collections.Generic;
using Assets.Code.Manager;
using Sirenix.OdinInspector;
using UnityEngine;

public class NotchMargin : SerializedMonoBehaviour
{
    public UI ui;
    [Title("Margin")]
    public bool LeftMargin;
    public bool RightMargin, TopMargin, BottomMargin;

    [Title("Margin Delta")]
    [ShowIf("LeftMargin", true)]
    public float LeftMarginDelta;
    [ShowIf("RightMargin", true)]
    public float RightMarginDelta;
    [ShowIf("TopMargin", true)]
    public float TopMarginDelta;
    [ShowIf("BottomMargin", true)]
    public float BottomMarginDelta;

    [Title("Misc")]
    public bool Symmetry;

    public Dictionary<string, Rect> SimulatedDevices = new Dictionary<string, Rect>
    {
       { "iPhone X",new Rect(0.054187194F,0.056F, 0.89162564F, 0.944F) }
    };

    [System.Serializable]
    public class UI
    {
        public RectTransform RectTransform;
    }

    private void Reset()
    {
        ui.RectTransform = GetComponent<RectTransform>();
    }

    public void Start()
    {
        float x = 0;
        float y = 0;

        Rect safeArea = Screen.safeArea;

        if (Application.isEditor)
        {
            safeArea = SimulatedDevices["iPhone X"];
            safeArea = new Rect(safeArea.xMin * Screen.width, safeArea.yMin * Screen.height, safeArea.width * Screen.width, safeArea.height * Screen.height);
        }

        if (LeftMargin)
        {
            x = safeArea.xMin + LeftMarginDelta;
        }
        // Right is tested after left, and bottom after top, so when both sides of a pair are set
        // the later one wins. Example: a width of 1000, a safeArea.xMax of 956 and a
        // RightMarginDelta of 10 give x = -(44 + 10) = -54.
        if (RightMargin)
        {
            x = -((Screen.width - safeArea.xMax) + RightMarginDelta);
        }
        if (TopMargin)
        {
            y = -((Screen.height - safeArea.yMax) + TopMarginDelta);
        }
        if (BottomMargin)
        {
            y = safeArea.yMin + BottomMarginDelta;
        }

        // Uses the larger of the two horizontal insets for either side. With a left inset of 44
        // and a right inset of 34, x is 44, or -44 when RightMargin is set.
        if (Symmetry)
        {
            if (LeftMargin || RightMargin)
            {
                float left = safeArea.xMin + LeftMarginDelta;
                float right = -((Screen.width - safeArea.xMax) + RightMarginDelta);
                x = Mathf.Max(left, -right);
                if (RightMargin) { x = -x; }
            }
        }

        if (LeftMargin || RightMargin || TopMargin || BottomMargin)
        {
            ui.RectTransform.anchoredPosition += new Vector2(x, y);
        }
    }
}
