/*
 * Awake loads AppSettings first, then builds server URLs, which read those settings.
 */
using UnityEngine;

public class InitSetting : MonoBehaviour
{
    void Awake()
    {
        AppSettings.Init();
        ServerUrls.UpdateBaseUrl();
    }
}
