using UnityEngine;

// Identifies a map prefab for AssetManager.
public class MapNode : MonoBehaviour
{
    public int ID;             // from 1 within its theme
    public int ThemeID;        // 1 to 6
    public int transitionType; // 0 for a regular map, else the theme it leads to
}
