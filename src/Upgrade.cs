using System.Globalization;

/// <summary>
/// One turret of the inventory: its name and what it adds on top of the player's own stats. Its
/// string form joins the fields with '|' in the constructor's order, which is also the order of the
/// fields of each turret in playerDefault.
/// </summary>
public class Upgrade
{
	public string Name;
	public float Damage;
	public float Health;
	public float Critical;
	public float Stun;
	/// <summary>Guns added to the player's gun count.</summary>
	public int GunNum;
	public float FireRate;
	public float Scater;
	public bool Unlocked;

	public Upgrade()
	{
		Name = string.Empty;
	}

	public Upgrade(Upgrade other)
		: this(other.Name, other.Damage, other.Health, other.Critical, other.Stun, other.GunNum, other.FireRate, other.Scater, other.Unlocked)
	{
	}

	public Upgrade(string name, float damage, float health, float critical, float stun, int gunNum, float fireRate, float scater, bool unlocked)
	{
		Name = name;
		Damage = damage;
		Health = health;
		Critical = critical;
		Stun = stun;
		GunNum = gunNum;
		FireRate = fireRate;
		Scater = scater;
		Unlocked = unlocked;
	}

	/// <summary>
	/// Reads "name|damage|health|critical|stun|gunNum|fireRate|scater|unlocked", for example
	/// "turretsSpeed1|0|0|0|0|2|1.2|0|True".
	/// </summary>
	public void parseString(string s)
	{
		string[] f = s.Split('|');
		Name = f[0];
		Damage = float.Parse(f[1], CultureInfo.InvariantCulture);
		Health = float.Parse(f[2], CultureInfo.InvariantCulture);
		Critical = float.Parse(f[3], CultureInfo.InvariantCulture);
		Stun = float.Parse(f[4], CultureInfo.InvariantCulture);
		GunNum = int.Parse(f[5], CultureInfo.InvariantCulture);
		FireRate = float.Parse(f[6], CultureInfo.InvariantCulture);
		Scater = float.Parse(f[7], CultureInfo.InvariantCulture);
		Unlocked = bool.Parse(f[8]);
	}

	public string toString()
	{
		return string.Join("|", Name, Damage.ToString(CultureInfo.InvariantCulture), Health.ToString(CultureInfo.InvariantCulture),
			Critical.ToString(CultureInfo.InvariantCulture), Stun.ToString(CultureInfo.InvariantCulture), GunNum.ToString(CultureInfo.InvariantCulture),
			FireRate.ToString(CultureInfo.InvariantCulture), Scater.ToString(CultureInfo.InvariantCulture), Unlocked.ToString());
	}
}
