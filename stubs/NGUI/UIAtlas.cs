// Stand-in for NGUI's UIAtlas (outside library): a sprite atlas, loaded and handed to sprites.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
