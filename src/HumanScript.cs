using UnityEngine;

/// <summary>
/// Marks a person for the blast checks.
/// </summary>
public class HumanScript : MonoBehaviour {
}
