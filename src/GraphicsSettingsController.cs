/*
 * Chooses a quality tier in Awake from the GPU name that SystemInfo reports, then sets up the main
 * camera. The low tier switches to vertex-lit rendering with a stronger fixed ambient light. The
 * high tier uses the rendering path from the player settings. The GPU name, the tier and the
 * resulting rendering path are written to a text mesh.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.Rendering;

public class GraphicsSettingsController : MonoBehaviour
{
    public TextMeshPro textMesh;
    /// <summary>
    /// This default is always overwritten, because every branch of SetGraphicsFilter assigns a
    /// tier.
    /// </summary>
    QualityMode quality = QualityMode.HIGH;
    private void Awake()
    {
        SetGraphicsFilter();

        // This must run after SetGraphicsFilter, which sets quality.
        if (quality == QualityMode.LOW)
        {
            Camera.main.renderingPath = RenderingPath.VertexLit;
            RenderSettings.ambientIntensity = 2.2f;
            // Converts the 0–255 channel values 100, 130 and 148 to the 0–1 range that Color
            // expects.
            RenderSettings.ambientLight = new Color(100.0f / 255.0f, 130.0f / 255.0f, 148.0f / 255.0f);
        }
        else
        {
            Camera.main.renderingPath = RenderingPath.UsePlayerSettings;
        }
        textMesh.text = $"{SystemInfo.graphicsDeviceName}  {quality}   {Camera.main.renderingPath}";
    }

    private void SetGraphicsFilter() // Определение качества графики
    {
        // Matching is a substring test on the lowercased name; for example, "Adreno (TM) 306"
        // contains "306" and gets LOW.
        if (SystemInfo.graphicsDeviceName.ToLower().Contains("adreno")) //видеочипы Qualcomm
        {
            if (
                SystemInfo.graphicsDeviceName.ToLower().Contains("320") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("130") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("200") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("203") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("205") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("302") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("304") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("305") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("306") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("308")
                )
            {
                quality = QualityMode.LOW;
            }
            else
            {
                quality = QualityMode.HIGH;
            }
        }
        else if (SystemInfo.graphicsDeviceName.ToLower().Contains("mali")) //видеочипы ARM Holdings
        {
            // && binds tighter than ||, so the mp4 and mp2 exclusions apply only to the "400"
            // test; for example, "mali-400 mp4" gets HIGH.
            if (
                SystemInfo.graphicsDeviceName.ToLower().Contains("604") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("624") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("200") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("300") ||
                SystemInfo.graphicsDeviceName.ToLower().Contains("400") && !SystemInfo.graphicsDeviceName.ToLower().Contains("mp4") && !SystemInfo.graphicsDeviceName.ToLower().Contains("mp2")
                )
            {
                quality = QualityMode.LOW;
            }
            else
            {
                quality = QualityMode.HIGH;
            }
        }
        else if (SystemInfo.graphicsDeviceName.ToLower().Contains("powervr")) //видеочипы PowerVR
        {
            quality = QualityMode.LOW; //в них всегда низкое качество графики
        }
        else
        {
            // Any other GPU name gets HIGH.
            quality = QualityMode.HIGH;
        }
    }
}
