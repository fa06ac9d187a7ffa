using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for placed buildings: grid cell, remaining lifetime and type id.
/// </summary>
public class Building : MonoBehaviour
{
    public int x, y;

    /// <summary>
    /// The -1 default marks a building not yet set up.
    /// </summary>
    public double lifetime = -1; //el 0 es inactivo, de 1 en adelante es activo
    public int buildingType = -1; //-1 no es nada, 0 es referencia, 1 en adelante los edificios como tipo
    public void SetUp(double lifetime, int buildingType, int x, int y)
    {
        this.lifetime = lifetime;
        this.buildingType = buildingType;
        this.x = x;
        this.y = y;
    }
}
