// Stand-in for NGUI's widgets, which cannot be had here: plain components holding what the menus set.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIGrid : MonoBehaviour {
	public float cellWidth;
}
