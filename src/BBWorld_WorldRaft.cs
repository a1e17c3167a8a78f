/// <summary>
/// Marks the raft world: shots there get a constant push along +z (MainGameCamera).
/// </summary>
public class BBWorld_WorldRaft : BBWorld
{
}
