/*
 * Data shapes for the spin-wheel state that SpinGotConfiguration deserializes from JSON. The
 * constructors make sure the pie list and both configurations exist, with the premium one flagged
 * as Premium.
 */
using System.Collections.Generic;

public class PlayerAccountSpinConfigurationPie
{
	public string Type;
	public int Value;
}

public class PlayerAccountSpinConfiguration
{
	public int Target;
	public bool Premium;
	public bool CanSpin;
	public bool VideoSpinAvailable;
	public List<PlayerAccountSpinConfigurationPie> Pies;
	
	public PlayerAccountSpinConfiguration()
	{
		Pies = new List<PlayerAccountSpinConfigurationPie>();
	}
}

public class PlayerAccountSpinConfigurations
{
	public PlayerAccountSpinConfiguration Free;
	public PlayerAccountSpinConfiguration Premium;
	
	public PlayerAccountSpinConfigurations()
	{
		Free = new PlayerAccountSpinConfiguration();
		Premium = new PlayerAccountSpinConfiguration();
		Premium.Premium = true;
	}
}
