/// <summary>
/// The play area that the ship is kept inside.
/// </summary>
[System.Serializable]
public class Done_Boundary
{
	public float xMin, xMax, zMin, zMax;
}
