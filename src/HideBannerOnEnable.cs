/*
 * Hides the bottom ad banner while this object is enabled and shows it again on disable, unless a
 * GUI panel is still open.
 */
using UnityEngine;

public class HideBannerOnEnable : MonoBehaviour
{
    ADS_Manager adsManager;
    GUI guiController;

    void Awake()
    {
        adsManager = FindObjectOfType<ADS_Manager>();
        guiController = GetComponent<GUI>();
    }

    void OnEnable()
    {
        // Enable and disable events in the first 10 frames are ignored, which leaves the banner as
        // it is during scene start-up.
        if (Time.frameCount < 10)
        {
            return;
        }
        if (adsManager == null)
        {
            return;
        }
        adsManager.HideBottomBanner();
    }

    void OnDisable()
    {
        if (Time.frameCount < 10)
        {
            return;
        }
        if (adsManager == null)
        {
            return;
        }
        // Without a GUI component on this object, the banner is not shown again.
        if (guiController != null)
        {
            if (guiController.somePanelOpen)
            {
                return;
            }
            adsManager.ShowBottomBanner();
        }
    }
}
