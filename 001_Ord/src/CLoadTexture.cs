/*
 * Shows an asset-bundle texture or material on an NGUI UITexture. LoadAssetBundle and LoadMaterial
 * ask CAssetBundleManager for the asset and pass a callback. If the asset comes back at once, it
 * is applied directly; otherwise OnGetTexture or OnGetMaterial applies it later. The requested
 * names are kept in fields so that a callback with a null result can request the same asset again.
 */
using UnityEngine;

public class CLoadTexture : MonoBehaviour
{
    public UITexture targetTexture;
    private string textureName;
    private string materialName;

    public void ResetTexture()
    {
        if (targetTexture == null)
        {
            return;
        }

        targetTexture.mainTexture = null;
        targetTexture.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the widget first, so it stays hidden until a texture is actually assigned, either here
    /// or later in OnGetTexture. The same name is passed as both the bundle name and the asset
    /// name.
    /// </summary>
    public void LoadAssetBundle(string name)
    {
        if (targetTexture == null)
        {
            return;
        }

        targetTexture.gameObject.SetActive(false);

        textureName = name;

        Texture texture = CAssetBundleManager.Instance.DownloadAndGetAsset(textureName, textureName, OnGetTexture) as Texture;

        if (texture == null)
        {
            targetTexture.mainTexture = null;
            targetTexture.gameObject.SetActive(false);
        }

        if (texture != null)
        {
            targetTexture.mainTexture = texture;
            targetTexture.gameObject.SetActive(true);
        }
    }

    public void LoadMaterial(string name)
    {
        if (targetTexture == null)
        {
            return;
        }

        materialName = name;

        // Materials always come from the bundle named framemask; only the asset name varies.
        // Unlike textures, the widget's visibility is not changed here.
        Material material = CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", materialName, OnGetMaterial) as Material;

        if (material == null)
        {
            targetTexture.material = null;
        }

        if (material != null)
        {
            targetTexture.material = material;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnGetTexture(Object obj)
    {
        if (obj != null)
        {
            if (targetTexture == null)
            {
                return;
            }

            targetTexture.mainTexture = (Texture)obj;
            targetTexture.gameObject.SetActive(true);
        }
        else
        {
            // A null result calls LoadAssetBundle again with the name stored on the previous
            // request, which hides the widget again until a texture arrives.
            LoadAssetBundle(textureName);
        }
    }

    void OnGetMaterial(Object obj)
    {
        if (obj != null)
        {
            if (targetTexture == null)
            {
                return;
            }

            targetTexture.material = (Material)obj;
        }
        else
        {
            // A null result requests the material again with the name stored on the previous
            // LoadMaterial call.
            LoadMaterial(materialName);
        }
    }
}
