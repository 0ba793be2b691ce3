/*
 * Shows a page texture chosen by a UI toggle whose name is like "Page3", and mirrors the choice to
 * a sister selector. Start shows the first page unless a page was already set.
 */
using UnityEngine;

public class PagePreview : MonoBehaviour {

    public PagePreview sisterSelector;
    public Texture2D[] pages;
    public Renderer pagePreview;

    bool pageAlreadySet;
    float startTime;

    void Awake()
    {
        startTime = Time.time;
    }
    void Start()
    {
        if (!pageAlreadySet)
        {
            GetPage(0);
        }
    }
    public void ChangePage()
    {
        // Ignores toggles switching off, and calls made while Time.time has not yet moved past the
        // Awake time.
        if(!UIToggle.current.value)
        {
            return;
        }
        if (Time.time <= startTime)
        {
            return;
        }
        // For example, "Page3" becomes 3 and then index 2; int.Parse throws if the rest of the
        // name is not an integer.
        int i = int.Parse(UIToggle.current.name.Replace("Page", string.Empty));
        GetPage(i-1);
        if(sisterSelector != null)
        {
            sisterSelector.GetPage(i-1);
        }
    }

    public void GetPage(int _int)
    {
        pageAlreadySet = true;
        // An out-of-range index leaves the texture unchanged but still counts as a page having
        // been set.
        if(_int < pages.Length && _int >= 0)
        {
            pagePreview.material.mainTexture = pages[_int];
        }
    }
}
