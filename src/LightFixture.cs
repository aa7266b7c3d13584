using UnityEngine;

/// <summary>
/// The component of a light fixture model; each model derives its own.
/// </summary>
public class LightFixture : MonoBehaviour
{
}
