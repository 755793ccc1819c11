using UnityEngine;

/// <summary>
/// Named by PopUpsManger's field only; nothing in these scripts calls it.
/// </summary>
public class CanvasResizer : MonoBehaviour
{
}
