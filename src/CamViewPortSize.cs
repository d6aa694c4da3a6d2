/*
 * Picks a camera viewport to fit the screen's aspect ratio. Awake caches the camera and the
 * screen's width/height ratio rounded to two decimals. Start then applies the viewport of the
 * first VPRData entry whose ratio is within 0.1 of it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CamViewPortSize : MonoBehaviour
{
    public CamVPRInfo[] VPRData;    
    private Camera cam;
    // Use this for initialization
    void Awake()
    {
        cam = GetComponent<Camera>();
        m_CurrentScreenRatio = (float)System.Math.Round((float)Screen.width / (float)Screen.height, 2);
    }
    void Start()
    {
        if (cam == null)
            return;
        foreach (var vprInfo in VPRData)
        {

            var ratio = (float)System.Math.Round(vprInfo.AspectRatio.x / vprInfo.AspectRatio.y, 2);
            // On a 1920x1080 screen the ratio is 1.78, so a 16:9 entry (1.78) matches and a 4:3
            // entry (1.33) does not; with no match the camera rect is left as it was.
            if (m_CurrentScreenRatio > ratio - 0.1f && m_CurrentScreenRatio < ratio + 0.1f)
            {
                cam.rect = vprInfo.ViewPort;
                break;
            }
        }
    }

    float m_CurrentScreenRatio;

}

[Serializable]
public class CamVPRInfo {

    public Vector2 AspectRatio;
    public Rect ViewPort;

}
