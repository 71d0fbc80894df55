// Stand-in for NGUI's UILabel (outside library): holds its text and draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}
