/// <summary>
/// Told by QuadTreeStream.traverse which leaf nodes came within range (to be built) and which left
/// it (to be cleared), and when the mesh instances of a pack are loaded.
/// </summary>
public interface QuadTreeStreamHandler
{
	void onBecameActive(QuadNode node);
	void onBecameInactive(QuadNode node);
	void onMeshInstancesLoaded(MeshInstance[] meshInstances);
}
