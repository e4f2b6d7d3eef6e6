/// <summary>
/// Unity physics layer numbers that scripts compare against gameObject.layer.
/// </summary>
public enum RNRPhysicsLayer
{
	// Renderers on this layer never count as seen by the camera (see RNRHelper.IsObjectVisible).
	ForceSpawn = 18
}
