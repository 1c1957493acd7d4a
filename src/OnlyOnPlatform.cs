/*
 * Deactivates its GameObject at Start unless the running platform is listed in SupportedPlatforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlyOnPlatform : MonoBehaviour {

    public List<RuntimePlatform> SupportedPlatforms;

    void Start()
    {
        this.gameObject.SetActive(SupportedPlatforms.Contains(Application.platform));
    }
}
