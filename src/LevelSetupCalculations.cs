/*
 * Filters this object's children by a texture. For each child it reads the first UV of the child's
 * mesh and samples texture there. If that pixel's alpha is below 1 the child is destroyed,
 * otherwise it is kept in FinalGameObjects. Children are gathered in Awake and filtered in Start,
 * so FinalGameObjects is complete only after this Start has run.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelSetupCalculations : MonoBehaviour
{
    [SerializeField] private Texture2D texture;
    public List<GameObject> FinalGameObjects { get; private set; }
    private GameObject[] childGameObjects;


    // gets child game objects
    private GameObject[] GetChildGameObjects()
    {
        int numberOfChildren = transform.childCount;

        childGameObjects = new GameObject[numberOfChildren];

        for (int i = 0; i < numberOfChildren; i++)
        {
            childGameObjects[i] = transform.GetChild(i).gameObject;
        }

        return childGameObjects;
    }

    private void Awake()
    {
        childGameObjects = GetChildGameObjects();
        FinalGameObjects = new List<GameObject>();
    }

    private void Start()
    {

        for (int i = 0; i < childGameObjects.Length; i++)
        {
            CalculationWhatGameObjectsAreDestroyed(childGameObjects[i]);
        }
    }

    private void CalculationWhatGameObjectsAreDestroyed(GameObject child)
    {
        Mesh mesh = child.GetComponentInChildren<MeshFilter>().mesh;
        Vector2[] uvs = mesh.uv;

        if (uvs.Length > 0)
        {
            Vector2 uv = uvs[0];
            // Example: uv (0.5, 0.25) on a 256 by 256 texture gives x 128 and y 64, while uv 1.0
            // gives 256, which the clamp below turns into 255.
            int x = Mathf.FloorToInt(uv.x * texture.width);
            int y = Mathf.FloorToInt(uv.y * texture.height);

            // Ensure the indices are within bounds
            x = Mathf.Clamp(x, 0, texture.width - 1);
            y = Mathf.Clamp(y, 0, texture.height - 1);

            // GetPixel needs the texture to be imported as readable.
            Color color = texture.GetPixel(x, y);

            if (color.a < 1.0f)
            {
                // Pixel does not cover the triangle fully
                Destroy(child);
            }
            else
            {
                FinalGameObjects.Add(child);
            }
        }
        else
        {
            // A mesh without UVs is neither kept nor destroyed.
            Debug.Log("No UVs found on this mesh.");
        }
    }
}
