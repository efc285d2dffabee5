/*
 * On a button click, starts textureManager's LoadTexture coroutine for CustomTexture.png. The
 * coroutine runs on this component, so deactivating this object stops it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public CustomTextureManager textureManager;
    public Button loadTextureButton;

    void Start()
    {
        loadTextureButton.onClick.AddListener(OnLoadTextureClicked);
    }

    void OnLoadTextureClicked()
    {
        string fileName = "CustomTexture.png";
        StartCoroutine(textureManager.LoadTexture(fileName));
    }
}
