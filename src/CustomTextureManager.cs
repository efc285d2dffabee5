using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Puts a PNG from the persistent data folder on the target renderer, such as the bricks'.
/// </summary>
public class CustomTextureManager : MonoBehaviour
{
    [SerializeField] private Renderer targetRenderer;

    public IEnumerator LoadTexture(string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (!File.Exists(path))
        {
            Debug.LogError($"No custom texture at {path}");
            yield break;
        }

        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        targetRenderer.material.mainTexture = texture;
        Debug.Log($"Custom texture loaded from {path}");
    }
}
