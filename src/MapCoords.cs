/*
 * Holds a pair of integer map coordinates, set by its constructor.
 */
using UnityEngine;

public class MapCoords : MonoBehaviour
{
	public int coordX;
	public int coordY;

	public MapCoords(int newCoordX, int newCoordY)
	{
		coordX = newCoordX;
		coordY = newCoordY;
	}
}
