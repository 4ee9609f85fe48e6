using UnityEngine;

/// <summary>
/// Marker component that every Pan requires.
/// </summary>
public class BackButton : MonoBehaviour {
}
