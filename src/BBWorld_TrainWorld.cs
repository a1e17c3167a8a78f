/// <summary>
/// Marks the train world: shots there get a constant push along -x (MainGameCamera).
/// </summary>
public class BBWorld_TrainWorld : BBWorld
{
}
