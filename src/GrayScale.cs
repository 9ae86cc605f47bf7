/*
 * Applies a shader-based screen effect to the rendered image, passing ScaleAmount to the shader as
 * _Amount. It runs in edit mode too, and turns itself off when image effects or the shader are
 * unsupported.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GrayScale : MonoBehaviour
{

    public Shader CustomShader;
    public float ScaleAmount = 1.0f;
    private Material CustomMaterial;

    /// <summary>
    /// Built on first use from CustomShader, hidden and kept out of saves; OnDisable destroys it,
    /// and the next access builds a fresh one.
    /// </summary>
    private Material material
    {
        get
        {
            if (CustomMaterial == null)
            {
                CustomMaterial = new Material(CustomShader);
                CustomMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            return CustomMaterial;
        }

    }

    // Use this for initialization
    void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!CustomShader || !CustomShader.isSupported)
        {
            enabled = false;
        }
    }

    void OnRenderImage(RenderTexture srcTexture, RenderTexture dstTexture)
    {
        if (CustomShader != null)
        {
            material.SetFloat("_Amount", ScaleAmount);
            Graphics.Blit(srcTexture, dstTexture, material);
        }
        else
        {
            // With no shader, the image is copied through unchanged.
            Graphics.Blit(srcTexture, dstTexture);

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps ScaleAmount between 0 and 1 before it reaches the shader.
        ScaleAmount = Mathf.Clamp(ScaleAmount, 0.0f, 1.0f);
    }

    void OnDisable()
    {
        if (CustomMaterial)
        {
            DestroyImmediate(CustomMaterial);
        }
    }
}
