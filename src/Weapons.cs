/// <summary>
/// A serializable record of a weapon's name, id, hit radius, hit angle and damage, all set by the
/// constructor.
/// </summary>
[System.Serializable]
public class Weapons
{
    public string weaponName;
    public int weaponID;
    public float hitRadius;
    public float hitAngle;
    public float damage;

    public Weapons(string name, int id, float radius, float angle, float dmg)
    {
        weaponName = name;
        weaponID = id;
        hitRadius = radius;
        hitAngle = angle;
        damage = dmg;
    }
}
