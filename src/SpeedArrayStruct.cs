/// <summary>
/// Plain value pairing an index with speed and stamina values.
/// </summary>
public struct SpeedArrayStruct
{
	public int index;
	public float speed;
	public float stamina;
}
